/// <summary>
/// Contract for loading sign-in prizes, checking month change, signing in and collecting prizes.
/// </summary>
public interface ISignInService
{
	void LoadSignInPrize();
	void CheckMonthChange();
	void SetSignIn();
	void CollectSignPrize();
}
