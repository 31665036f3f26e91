/*
 * Gives the game one access point to its services that lasts across scenes. The static
 * SharedFactory property creates a hidden GameObject holding this component on first use, runs
 * one-time setup there, and returns that same component on every later call. Each Get method
 * builds its service on first request, caches it in a field of that shared component, and may run
 * a loading call once before returning it. A few getters return another class's shared instance
 * instead, and GetUserService builds a new object on every call. The component also passes
 * application pause and resume on to TalkingData analytics while the static flag allows it.
 */
using UnityEngine;

public class ServiceFactory : MonoBehaviour {
	/// <summary>
	/// Backing field for SharedFactory; it stays null until the first access creates the GameObject
	/// and component.
	/// </summary>
	private static ServiceFactory _sharedInstance;
	/// <summary>
	/// Each of these fields caches one service for the getter that builds it; null means that
	/// getter has not yet been called on this instance.
	/// </summary>
	private ITailService tailServiceInstance;
	private ICardService cardServiceInstance;
	private IGameDataService gameDataServiceInstance;
	private ILineUpService lineUpServiceInstance;
	private IEventService eventServiceInstance;
	private ISkillService skillServerInstance;
	private IEventLocalService eventLocalServiceInstance;
	private IEventMarketService eventMarketServiceInstance;
	private IMailService mailServiceInstance;
	private IPetService petServiceInstance;
	private IChallangeBallService challangeBallServiceInstance;
	private IToolService toolServiceInstance;
	private IGuideService guideServiceInstance;
	private IGuideCheckService guideCheckServiceInstance;
	private ISignInService signInServiceInstance;
	private IGameModeService gameModeServiceInstance;
	private IBadgeService badgeServiceInstance;
	private ITimeService timeServiceInstance;
	private static string FIRST_DELETE_ALL_KEY = "FIRST_DELETE_ALL_KEY";
	private DownLoadServer downLoadServerInstance;

	public static ServiceFactory SharedFactory
	{
		get
		{
			// The null check makes the setup below run once per process, because the object is
			// kept across scene loads and later scenes reuse it instead of creating another.
			if (_sharedInstance == null)
			{
				GameObject gameObject = new GameObject("Default Factory");
				// DontDestroyOnLoad keeps the factory alive when Unity loads a new scene, and with
				// it every cached service.
				DontDestroyOnLoad(gameObject);
				_sharedInstance = gameObject.AddComponent<ServiceFactory>();
				// Encryption for PreviewLabs PlayerPrefs is switched on during this first access,
				// before this factory hands out any service, such as SignInService, that stores
				// its counters through that class.
				PreviewLabs.PlayerPrefs.EnableEncryption(true);
				FlurryAgent.logEvent("QD_000011");
				Debug.LogError("...............chushihua............");

				// Asks a static Java method for the SIM operator string; the SDK below is
				// initialised only when that string matches the checked value, and only during
				// this first access.
				AndroidJavaClass jc = new AndroidJavaClass("com.drasania.saierhao.SIMOperator");
					string simOperator=jc.CallStatic<string> ("getSIMOperatorUnity");
				Debug.LogError("...............chushihua............");
				if(simOperator=="CMCC")
				{
					CMCCSDK.SharedCMCCSDK.Initialize();
				}
			}

			return _sharedInstance;
		}
	}
	/// <summary>
	/// Static and false by default, so OnApplicationPause makes no analytics calls until other code
	/// sets it.
	/// </summary>
	public static bool isPostTalkingData;
	
	/// <summary>
	/// Unity calls this with true when the app goes to the background and with false when it
	/// returns. The TalkingData session is ended on pause and restarted on resume, with the device
	/// ID set as the account.
	/// </summary>
	void OnApplicationPause(bool pauseStatus)
	{
		if(SharedFactory.GetIsCanTalkingData())
		{
			if(pauseStatus)
			{
				TalkingDataGA.OnEnd();			
			}
			else
			{
				TalkingDataGA.OnStart("YOUR_TALKINGDATA_APP_ID", "fir");
				TDGAAccount.SetAccount( TalkingDataGA.GetDeviceId() );
			}
		}
	}
	
	//获取是否向talkingData发送数据标记
	public bool GetIsCanTalkingData()
	{
		return isPostTalkingData;
	}

	/// <summary>
	/// The first call creates the card service and runs RefreshCards on it once; later calls return
	/// the cached object without refreshing.
	/// </summary>
	public ICardService GetCardService()
	{
		if (cardServiceInstance == null) 
		{
			cardServiceInstance= new CardService();
			cardServiceInstance.RefreshCards ();
		}
		return cardServiceInstance;
	}
	
	public ITailService GetTailService() {
		if (tailServiceInstance == null) {
			tailServiceInstance = new TailService();
		}
		return tailServiceInstance;
	}

	public IPetService GetPetDataService() 
	{
		if(petServiceInstance == null){
			petServiceInstance = new PetService ();
		}
		return petServiceInstance;
	}
	
	public IGameDataService GetGameDataService() {
		if (gameDataServiceInstance == null) {
			gameDataServiceInstance = new SeerGameDataSevice();
		}
		return gameDataServiceInstance;
	}

	public DownLoadServer GetDownLoadServer() 
	{
		// Caches whatever DownLoadServer.GetInstance returns; if that is null, the next call asks
		// again.
		if (downLoadServerInstance == null) 
		{
			downLoadServerInstance = DownLoadServer.GetInstance();
		}
		return downLoadServerInstance;
	}
	
	/// <summary>
	/// Nothing is cached here: the user info, task and reward getters each return another class's
	/// shared instance directly.
	/// </summary>
	public IUserInfoService GetUserInfoService()
	{
		return UserInfoService.SharedUserInfoService;
	}

	public ILineUpService GetLineUpService() 
	{
		if (lineUpServiceInstance == null) 
		{
			lineUpServiceInstance = new LineUpService();
		}
		return lineUpServiceInstance;
	}

	public IEventService GetEventService() 
	{
		if (eventServiceInstance == null) {
			eventServiceInstance = new EventService();
			// LoadAllEventInfo runs only when the service is first built, not on later calls.
			eventServiceInstance.LoadAllEventInfo();
		}
		return eventServiceInstance;
	}

	public ISkillService GetSkillService() 
	{
		if (skillServerInstance == null) {
			skillServerInstance = new SkillService();
			// The skill list and the buff list are each requested once at creation, skills first.
			skillServerInstance.GetAllSkillList();
			skillServerInstance.GetAllBuffList();
		}
		return skillServerInstance;
	}

	//活动行为 （本地活动）
	public IEventLocalService GetEventLocalService()
	{
		if (eventLocalServiceInstance == null) {
			eventLocalServiceInstance = new EventLocalService();
		}
		return eventLocalServiceInstance;
	}
	
	//活动行为 （市场活动）
	public IEventMarketService GetEventMarketService()
	{
		if (eventMarketServiceInstance == null) {
			eventMarketServiceInstance = new EventMarketService();
		}
		return eventMarketServiceInstance;
	}
	
	//邮箱功能 
	public IMailService GetMailService()
	{
		if (mailServiceInstance == null) {
			mailServiceInstance = new MailService();
		}
		return mailServiceInstance;
	}

	public ITaskService GetTaskService()
	{
		return TaskService.SharedTaskService;
	}

	public IChallangeBallService GetChallangeBallService()
	{
		if (challangeBallServiceInstance == null)
		{
			challangeBallServiceInstance = new ChallangeBallService();
		}

		return challangeBallServiceInstance;
	}

	public IRewardService GetRewardService()
	{
		return RewardService.SharedRewardService;
	}

	public IToolService GetToolService()
	{
		if (toolServiceInstance == null)
		{
			toolServiceInstance = new ToolService();
		}
		
		return toolServiceInstance;
	}

	public ISignInService GetSignInService()
	{
		if (signInServiceInstance == null)
		{
			signInServiceInstance = new SignInService();
			// LoadSignInPrize runs here, so callers that get SignInService through the factory
			// find the prize list filled; a SignInService made any other way has a null list until
			// that method is called.
			signInServiceInstance.LoadSignInPrize();
		}

		return signInServiceInstance;
	}

	//新手引导
	public IGuideService GetGuideService() 
	{
		if (guideServiceInstance == null) 
		{
			guideServiceInstance = new GuideService();
			// InitializeFreshmenGuide runs once, when the guide service is first built.
			guideServiceInstance.InitializeFreshmenGuide();
		}
		
		return guideServiceInstance;
	}
	
	//引导检查
	public IGuideCheckService GetGuideCheckService()
	{
		if (guideCheckServiceInstance == null) 
		{
			guideCheckServiceInstance = new GuideCheckService();
		}
		
		return guideCheckServiceInstance;
	}

	//对战模式(精灵大乱斗)
	public IGameModeService GetGameModeService()
	{
		if (gameModeServiceInstance == null)
		{
			gameModeServiceInstance = new GameModeService();
		}

		return gameModeServiceInstance;
	}

	//挑战赛勋章
	public IBadgeService GetBadgeService()
	{
		if (badgeServiceInstance == null)
		{
			badgeServiceInstance = new BadgeService();
		}

		return badgeServiceInstance;
	}

	public ITimeService GetTimeService()
	{
		if (timeServiceInstance == null)
		{
			timeServiceInstance = new TimeService();
		}
		
		return timeServiceInstance;
	}

	public IUserService GetUserService()
	{
		// Unlike the other getters, this builds a new UserService on every call, so callers share
		// no state through it.
		return new UserService();
	}
}
