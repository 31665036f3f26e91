/// <summary>
/// Contract for the tutorial guide: index, step and length, advancing a step, finger-move data, the
/// IsFirstLigtGuide flag per index, and freshmen setup.
/// </summary>
public interface IGuideService
{
	int GetGuideIndex();
	void SetGuideIndex(int index);
	int GetGuideStep();
	void SetGuideStep(int step);
	void SetGuideStepToNext();
	int GetGuideLength();
	GuideStepData GetGuideStepFingerMoveData();
	bool GetIsFirstLigtGuide(int index);
	void SetIsFirstLigtGuide(int index);
	void InitializeFreshmenGuide();
}
