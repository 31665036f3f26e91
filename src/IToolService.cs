/*
 * Contract for per-type tool counts, durations and levels, the in-game data of all tools, the
 * UseMyseriousBox call and its active skill list.
 */
using System.Collections.Generic;

public interface IToolService
{
	int GetToolCount(TOOL_TYPE toolType);
	void AddToolCount(TOOL_TYPE toolType, int delta);
	void SetToolCount(TOOL_TYPE toolType, int count);
	float GetToolDuration(TOOL_TYPE toolType);
	IList<ToolInGame> GetAllToolsData();
	int GetToolLevel(TOOL_TYPE toolType);
	void UseMyseriousBox();
	string[] GetNowActiveMyseriousBoxSkill();
}
