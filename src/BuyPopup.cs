/*
 * Fills a purchase popup for growth packs from caller-supplied strings, then routes its buy button
 * to the shop purchase matching the stored sale price. SetLabel must run before Btn_Buy, because
 * the price it parses into m_APrice is the only state the button reads.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;


public class BuyPopup : MonoBehaviour
{
    public UILabel m_Title_name;
    public UILabel m_Honor;
    public UILabel m_Dia;
    public UILabel m_Powder;
    public UILabel m_Time;
    public UILabel m_Before_Price;
    public UILabel m_After_price;
    public UILabel m_limit;
    public UILabel m_BtnPrice;
    public UISprite m_BuffItemImage;

    /// <summary>
    /// Parsed sale price; it chooses the icon and which shop purchase Btn_Buy makes.
    /// </summary>
    private int m_APrice;

    public void SetLabel(string title, string honor, string dia, string powder, string time, string bprice, string aprice,string limit)
    {
        m_APrice = CSingleton<StringManager>.Instance.StringToInteger(aprice);

        m_Title_name.text = title;
        m_Honor.text = honor;
        m_Dia.text = dia;
        m_Powder.text = powder;
        m_Time.text = time;
        // Both price strings are parsed to integers and reformatted through the cash converter, so
        // they must be plain digit strings such as "33000".
        m_Before_Price.text = CSingleton<ConvertCashManager>.Instance.GetGlobalCash( CSingleton<StringManager>.Instance.StringToInteger( bprice ) );
        m_After_price.text = CSingleton<ConvertCashManager>.Instance.GetGlobalCash( CSingleton<StringManager>.Instance.StringToInteger( aprice ) );
        if(m_limit != null)
            m_limit.text = limit;

        if (m_BtnPrice != null)
            m_BtnPrice.text = CSingleton<ConvertCashManager>.Instance.GetGlobalCash(CSingleton<StringManager>.Instance.StringToInteger(aprice)); 



        UIAtlas mAtlas = (UIAtlas)Resources.Load("Atlas/UIAtlas", typeof(UIAtlas)); //20190520방어결로 임시 추가

        // Prices above 33000 switch to the other atlas; 33000 itself keeps the default atlas and
        // the icon25 sprite.
        if (m_APrice > 33000)
            mAtlas = (UIAtlas)Resources.Load("Atlas/P", typeof(UIAtlas));
        //20190517 버프팩 이미지 수정
        m_BuffItemImage.atlas = mAtlas;
        m_BuffItemImage.spriteName = "icon25";
        if (m_APrice == 66000)
            m_BuffItemImage.spriteName = "buff_elementary";

        else if (m_APrice == 99000)
            m_BuffItemImage.spriteName = "buff_intermediate";

        else if (m_APrice == 121000)
            m_BuffItemImage.spriteName = "buff_advanced";




    }

    /// <summary>
    /// 구매 버튼
    /// </summary>
    public void Btn_Buy()
    {
        // Exact match only: 33000, 66000, 99000 and 121000 each call their own shop purchase, and
        // any other price leaves the button doing nothing.
        if( m_APrice == 33000 )
            Shop.Instance.Btn_Buy_GrowUP();

        else if( m_APrice == 66000 )
            Shop.Instance.Btn_Buy_GrowUP2();

        else if( m_APrice == 99000 )
            Shop.Instance.Btn_Buy_GrowUP3();

        else if( m_APrice == 121000 )
            Shop.Instance.Btn_Buy_GrowUP4();
    }

    public void OnClickDetail()
    {
		SoundGM.Instance.CallSound_1();
		GrowUpPack23.Instance.Btn_GrowUpWindow();
    }
}
