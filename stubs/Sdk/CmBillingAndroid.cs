// Stand-in for the CMCC billing SDK's CmBillingAndroid: no pay screen; DoBilling answers unpaid unless a test sets AndroidBridge.AnswerPaid.
public class CmBillingAndroid
{
	public static CmBillingAndroid Instance { get; } = new CmBillingAndroid();

	public void InitializeApp()
	{
	}

	public void ExitWithUI()
	{
	}

	public bool GetActivateFlag(string billingIndex)
	{
		return false;
	}

	public void DoBilling(bool useSms, bool isRepeated, string billingIndex, string cpParam, string gameObject, string callback)
	{
		AndroidBridge.Answer(gameObject, callback, billingIndex + (AndroidBridge.AnswerPaid ? "|1|" : "|2|"));
	}
}
