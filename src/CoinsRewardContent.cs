/*
 * Plays a coin reward. Show splits the amount across twelve pooled coin sprites. The coins burst
 * from the start locator while flipping, then fly to the end locator, and each adds its share to
 * the status bar. Awake builds the pool and the flip loop once, and each spawn restarts them.
 */
using UnityEngine;

public class CoinsRewardContent : UIContent {

	Bon_SimplePoolManager coinsPool;
	int numberOfCoinSprite = 10;

	public Transform coinGroup;
	public GameObject dnaCoin;

	public GameObject stars;

	public int amountPerCoinAdd = 0;
	public int lastCoinsValue = 0;
	public int coinAdded = 0;
	public int cacheBeginCoinAmount = 0;

	public TextAnnouncerAnim textAnnouncer;
	public TextAnnouncerAnim2 textAnnouncer2;
	public Transform endLocator;
	public Transform beginLocator;

	public TimerObj timer;


	public static CoinsRewardContent Show(int amount, Vector3 beginPos){
		CoinsRewardContent content = UIContent.GetContent("Coins Reward Content", 95) as CoinsRewardContent;
		content.gameObject.SetActive(true);

		content.beginLocator.localPosition = beginPos;

		// Stops a pending burst from an earlier Show, so a quick second call starts only one set
		// of coins.
		if(content.timer != null){
			content.timer.StopTimer();
		}
		content.timer = TimerAlarm.LazyTimer(0.5f, delegate(){
			content.AnimateCoins(12);
		});

		MasterAudio.PlaySound("RessurectionFunfare");

		// Splits the reward over the twelve coins. For 100, each coin adds 8 and the remaining 4
		// is added once after three seconds, giving 96 + 4 = 100.
		content.amountPerCoinAdd = amount / 12;
		content.lastCoinsValue = amount % 12;
		content.coinAdded = 0;

		content.cacheBeginCoinAmount = CoinsAndCashStatusBar.controller.GetCoins();
		content.textAnnouncer2.Show(amount, beginPos);

		TimerAlarm.LazyTimer(3f, delegate(){
			Hide();
			CoinsAndCashStatusBar.controller.AddCoins(content.lastCoinsValue);
		});
		
		return content;
	}

	public static void Hide(){
		CoinsRewardContent content = UIContent.GetContent("Coins Reward Content", 95) as CoinsRewardContent;
	}


	void Awake(){
		coinsPool = new Bon_SimplePoolManager(dnaCoin, coinGroup, numberOfCoinSprite);
		dnaCoin.SetActive(false);
		SetupFlipAnimation();
	}

	
	/// <summary>
	/// Spawns every pooled sprite once to attach its node and flip loop, then returns them all to
	/// the pool.
	/// </summary>
	void SetupFlipAnimation(){
		for(int i=0; i<numberOfCoinSprite; i++){
			NGUI_Node node = coinsPool.Spawn().transform.GetOrAddComponent<NGUI_Node>();
			node.scaleAction.isClearDelegateAfterFinish = false;
			node.scaleAction.Easing(Vector3.up+Vector3.forward+Vector3.right*0.1f, 0.1f, EasingType.LinearTween);
			// The delegate is kept after each finish, so scale x keeps bouncing: below 0.5 it
			// grows to 1.2, otherwise it shrinks to 0.2, until StopEasing.
			node.scaleAction.finishEasingDelegate = delegate{
				if(node.transform.localScale.x < 0.5f){
					node.scaleAction.Easing(Vector3.up+Vector3.forward+Vector3.right*1.2f, 0.1f, EasingType.LinearTween);
				}else{
					node.scaleAction.Easing(Vector3.up+Vector3.forward+Vector3.right*0.2f, 0.1f, EasingType.LinearTween);
				}
			};
		}
		coinsPool.DespawnAll();
	}

	void SetupFlipAnimation(NGUI_Node node){
		node.scaleAction.isClearDelegateAfterFinish = false;
		node.scaleAction.Easing(Vector3.up+Vector3.forward+Vector3.right*0.1f, 0.1f, EasingType.LinearTween);
		node.scaleAction.finishEasingDelegate = delegate{
			if(node.transform.localScale.x < 0.5f){
				node.scaleAction.Easing(Vector3.up+Vector3.forward+Vector3.right*1.2f, 0.1f, EasingType.LinearTween);
			}else{
				node.scaleAction.Easing(Vector3.up+Vector3.forward+Vector3.right*0.2f, 0.1f, EasingType.LinearTween);
			}
		};
	}
	
	public void AnimateCoins(int amount){
		
		for(int i=0; i<amount; i++){
			// Coin i starts at 0.05 * i seconds, so twelve coins leave over 0.55 seconds; each
			// returns to the pool 2 seconds after it appears.
			TimerAlarm.LazyTimer(0.05f*i, delegate{
				MasterAudio.PlaySound("Coin");
				NGUI_Node node = coinsPool.Spawn().transform.GetOrAddComponent<NGUI_Node>();
				node.transform.localPosition = beginLocator.localPosition;
				AnimateCoin(node);
				
				TimerAlarm.LazyTimer(2f, delegate{
					coinsPool.Despawn(node.gameObject);
				});
			});
		}
	}
	
	void AnimateCoin(NGUI_Node node){
		SetupFlipAnimation(node);
		Vector2 position = Random.insideUnitCircle * 70f;
		node.moveAction.Easing(
			node.transform.localPosition + Vector3.right * position.x + Vector3.up * position.y,
			0.4f, 
			EasingType.EaseOutQuad);
		
		node.moveAction.finishEasingDelegate = delegate(){
			TimerAlarm.LazyTimer(0.25f, delegate(){
				node.scaleAction.StopEasing();
				// After a 0.25 second pause the flip stops, and a drone carries the coin to the
				// end locator at a speed between 1250 and 1750.
				DroneMoverManager.DroneObject drone = new DroneMoverManager.DroneObject(node.transform, endLocator, Random.Range(250f, 350f)*5f);
				drone.GenerateSeed();
				
				drone.reachTargetDelegate = delegate(string _tag){
					drone.tran.gameObject.SetActive(false);
					// Credits are added only while the reward content is still active.
					if(gameObject.activeSelf){
						coinAdded += amountPerCoinAdd;
						CoinsAndCashStatusBar.controller.AddCoins(amountPerCoinAdd);
					}
				};
			});
		};
	}

	void Start () {
	
	}
}
