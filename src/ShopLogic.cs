/*
 * Runs the shop screen. OnStart hooks one onClicked handler onto every button's ButtonState, and
 * onClicked dispatches by comparing the sender with each field. The four upgrade buttons subtract
 * their ShopConfig cost from the saved coins, raise the matching level and call SetData again;
 * they do nothing while the diamond pack panel is open. The buy and close buttons scale that panel
 * in and out over half a second, and the diamond buttons start a store purchase by item id. Update
 * re-checks every frame which upgrades the current coins can pay for.
 */
using UnityEngine;
using System.Collections;

public class ShopLogic : MonoBehaviour {
	/// <summary>
	/// Set to the latest instance in OnStart.
	/// </summary>
	public static ShopLogic instance;
	
	public GameObject ButtonBuy;
	public GameObject Magnet_ButtonUp,Shield_ButtonUp,SpeedUp_ButtonUp,DoubleCoin_ButtonUp;


	public GameObject ShopPack;
	public GameObject CloseShopPack_Button;
	public GameObject Diamond10,Diamond50,Diamond100;
	/// <summary>
	/// True from OpenShopPack until CloseShopPack; blocks the upgrade methods.
	/// </summary>
	bool isOpenShopPack;

	Ray ray;
	RaycastHit hit;
	Transform button;
	/// <summary>
	/// False during each 0.5 s panel animation.
	/// </summary>
	public bool CanClick = true;

	void Start(){
		OnStart();
	}

	void OnStart(){
		instance = this;
		// SetData runs before setButtonUpState, which reads the costs from ShopConfig.
		ShopConfig.instance.SetData();
		ButtonBuy.GetComponent<ButtonState>().Clicks += new ButtonState.OnClicked(onClicked);
		
		Magnet_ButtonUp.GetComponent<ButtonState>().Clicks += new ButtonState.OnClicked(onClicked);
		Shield_ButtonUp.GetComponent<ButtonState>().Clicks += new ButtonState.OnClicked(onClicked);
		SpeedUp_ButtonUp.GetComponent<ButtonState>().Clicks += new ButtonState.OnClicked(onClicked);
		DoubleCoin_ButtonUp.GetComponent<ButtonState>().Clicks += new ButtonState.OnClicked(onClicked);

		CloseShopPack_Button.GetComponent<ButtonState>().Clicks += new ButtonState.OnClicked(onClicked);

		Diamond10.GetComponent<ButtonState>().Clicks += new ButtonState.OnClicked(onClicked);
		Diamond50.GetComponent<ButtonState>().Clicks += new ButtonState.OnClicked(onClicked);
		Diamond100.GetComponent<ButtonState>().Clicks += new ButtonState.OnClicked(onClicked);

		setButtonUpState ();
	}
	void onClicked(GameObject button){

		if (button == ButtonBuy) {
			SoundEffect.Instance.ButtonSound();
			StartCoroutine(OpenShopPack());
		}

		if (button == Magnet_ButtonUp){
			Debug.Log("asdasd");
			UpMagnet();
		}

		if (button == Shield_ButtonUp) {
			UpShield();
		}

		if (button == SpeedUp_ButtonUp) {
			UpSpeedUp();
		}

		if (button == DoubleCoin_ButtonUp) {
			Debug.Log("1");
			UpDoubleCoin();
		}

		if(button == CloseShopPack_Button){
			SoundEffect.Instance.ButtonSound();
			StartCoroutine(CloseShopPack());
		}

		if(button ==Diamond10){
			SoundEffect.Instance.ButtonSound();
			// Buys through Soomla's StoreInventory using the item id from MyStoreAssets.
			Soomla.StoreInventory.BuyItem(MyStoreAssets.Diamond10.ItemId);
		}
		
		if(button ==Diamond50){
			SoundEffect.Instance.ButtonSound();
			Soomla.StoreInventory.BuyItem(MyStoreAssets.Diamond50.ItemId);
		}
		
		if(button ==Diamond100){
			SoundEffect.Instance.ButtonSound();
			Soomla.StoreInventory.BuyItem(MyStoreAssets.Diamond100.ItemId);
		}


	}

	#region UpGrade

	void UpMagnet(){
		if (isOpenShopPack) return;
		SoundEffect.Instance.Upgrade();
		// The cost is read before the level rises; SetData is called afterward to refresh
		// ShopConfig.
		Singleton<DataMgr>.Instance.uData.Coin -= ShopConfig.instance.Magnet_cost;
		Singleton<DataMgr>.Instance.uData.MagnetLevel +=1;
		ShopConfig.instance.SetData();
	}

	void UpShield(){
		if (isOpenShopPack) return;
		SoundEffect.Instance.Upgrade();
		Singleton<DataMgr>.Instance.uData.Coin -= ShopConfig.instance.Shield_cost;
		Singleton<DataMgr>.Instance.uData.ShieldLevel+=1;
		ShopConfig.instance.SetData();
	}
	
	void UpSpeedUp(){
		if (isOpenShopPack) return;
		SoundEffect.Instance.Upgrade();
		Singleton<DataMgr>.Instance.uData.Coin -= ShopConfig.instance.SpeedUp_cost;
		Singleton<DataMgr>.Instance.uData.SpeedUpLevel+=1;
		ShopConfig.instance.SetData();
	}
	
	void UpDoubleCoin(){
		if (isOpenShopPack) return;
		SoundEffect.Instance.Upgrade();
		Singleton<DataMgr>.Instance.uData.Coin -= ShopConfig.instance.DoubleCoin_cost;
		Singleton<DataMgr>.Instance.uData.DoubleCoinLevel+=1;
		ShopConfig.instance.SetData();
	}

	#endregion

	IEnumerator OpenShopPack(){
		isOpenShopPack = true;
		CanClick = false;
		// The panel scales out to 1 over 0.5 s, and the wait matches that duration before clicks
		// are allowed again.
		StartCoroutine(Util.swingOutScale(1.0f, 0.5f, ShopPack.transform));
		yield return new WaitForSeconds(0.5f);
		CanClick = true;
	}

	public IEnumerator CloseShopPack(){
		isOpenShopPack = false;
		CanClick = false;
		StartCoroutine(Util.swingInScale(0.0f, 0.5f, ShopPack.transform));
		yield return new WaitForSeconds(0.5f);
		CanClick = true;
	}

	public void setButtonUpState(){

		// Coins equal to the cost enable the button: with cost 500 and 500 coins, it is normal.
		if (Singleton<DataMgr>.Instance.uData.Coin < ShopConfig.instance.Magnet_cost)
			Magnet_ButtonUp.GetComponent<ButtonState>().disable();
		else Magnet_ButtonUp.GetComponent<ButtonState>().normalize();

		if (Singleton<DataMgr>.Instance.uData.Coin < ShopConfig.instance.Shield_cost)
			Shield_ButtonUp.GetComponent<ButtonState>().disable();
		else Shield_ButtonUp.GetComponent<ButtonState>().normalize();

		if (Singleton<DataMgr>.Instance.uData.Coin < ShopConfig.instance.SpeedUp_cost)
			SpeedUp_ButtonUp.GetComponent<ButtonState>().disable();
		else SpeedUp_ButtonUp.GetComponent<ButtonState>().normalize();

		if (Singleton<DataMgr>.Instance.uData.Coin < ShopConfig.instance.DoubleCoin_cost)
			DoubleCoin_ButtonUp.GetComponent<ButtonState>().disable();
		else DoubleCoin_ButtonUp.GetComponent<ButtonState>().normalize();
	}

	/// <summary>
	/// Runs every frame so button states follow coin changes from any source.
	/// </summary>
	void Update(){
		setButtonUpState ();
	}
}
