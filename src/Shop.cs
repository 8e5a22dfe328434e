using UnityEngine;

// The shop's buy buttons the rest of the game reaches: grow-up packs start a web checkout (nothing is granted until its credit is received); bought packs lock or hide their button.
public class Shop : CSingleton<Shop>
{
	public UIButton m_Vip3Btn;
	public UIButton m_Vip4Btn;
	public UIButton m_HonorArmorBtn;
	public UIButton m_HonorWeaponBtn;

	public void Btn_Buy_GrowUP() { InAppPurchaser.Instance.BuyProductID("growup"); }
	public void Btn_Buy_GrowUP2() { InAppPurchaser.Instance.BuyProductID("growup2"); }
	public void Btn_Buy_GrowUP3() { InAppPurchaser.Instance.BuyProductID("growup3"); }
	public void Btn_Buy_GrowUP4() { InAppPurchaser.Instance.BuyProductID("growup4"); }

	public void Vip3PurchaseCompleted() { m_Vip3Btn.gameObject.SetActive(false); }
	public void Vip4PurchaseCompleted() { m_Vip4Btn.gameObject.SetActive(false); }
	public void BuyCompleted_Honor_Armor() { m_HonorArmorBtn.gameObject.SetActive(false); }
	public void BuyCompleted_Honor_Weapon() { m_HonorWeaponBtn.gameObject.SetActive(false); }
	public void Lock_Honor_Armor() { m_HonorArmorBtn.enabled = false; }
	public void Lock_Honor_Weapon() { m_HonorWeaponBtn.enabled = false; }
}
