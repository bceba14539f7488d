/*
 * One row of the upgrade shop for the upgrade chosen by type. Each lookup fetches the table row
 * for that type at the user's current level, so price, text and floor limit follow the level. Show
 * fills the name, info and icon. _UpdateLevel then sets the gauge and price, and _UpdateButton
 * picks the locked, max or buy view and enables the buy collider only when the user can pay.
 * Update reruns _UpdateButton every frame. OnClickUpgrade charges, raises the level and refreshes
 * both views.
 */
using UnityEngine;

public class LJUIUpgradeItem : GUIBase
{
    /// <summary>
    /// Level at which _UpdateButton shows the max view instead of the buy view; for example, level
    /// 6 shows goMax.
    /// </summary>
    public const int MAX_LEVEL = 6;

    //-------------------------------------------
    // public
    //-------------------------------------------
    // property
    public LJCSVUpgrade.E_TYPE type { get; set; }

    public UISprite spriteUpgrade;
    public UILabel labelName;
    public UILabel labelInfo;
    public UILabel labelPrice;
    public BoxCollider boxCollider;
    public UIButton btnBuy;
    public UISprite spritePrice;
    public GameObject[] arrGoGage;
    public GameObject goUpgrade;
    public GameObject goMax;
    public UILabel labelLimit;
    public GameObject goLimit;

    //-------------------------------------------
    // override event
    //-------------------------------------------

    public override void Show( bool IsShow, E_SHOW_TYPE eType = E_SHOW_TYPE.Hide )
    {
        base.Show( IsShow, eType );

        if( IsShow )
        {
            // The row at the current level holds the price and text for the next purchase.
            LJCSVUpgrade.S_Data data = GSingleton<LJCSVManager>.Inst.upgrade.GetData( type, GSingletonMono<LJUserManager>.Inst.GetUpgradeLevel(type) );

            labelName.text = Localization.Get( data.strName );
            labelInfo.text = Localization.Get( data.strInfo );
            spriteUpgrade.spriteName = data.strSprite;
            switch( data.ePriceType )
            {
                case LJCSVUpgrade.E_PRICETYPE.Gold:
                    spritePrice.spriteName = "ic_gold";
                    break;
                case LJCSVUpgrade.E_PRICETYPE.Cash:
                    spritePrice.spriteName = "ic_donut";
                    break;
            }

            _UpdateLevel();
            _UpdateButton();
        }
    }

    void Update()
    {
        // Polled so the button follows gold and cash changes made elsewhere.
        _UpdateButton();
    }

    public void OnClickUpgrade()
    {
        LJCSVUpgrade.S_Data data = GSingleton<LJCSVManager>.Inst.upgrade.GetData( type, GSingletonMono<LJUserManager>.Inst.GetUpgradeLevel(type) );

        // Stops when the next level would pass the table's max level. Money is not checked here;
        // affordability is gated by the collider that _UpdateButton disables.
        if ( GSingletonMono<LJUserManager>.Inst.GetUpgradeLevel(data.eType) + 1 > GSingleton<LJCSVManager>.Inst.upgrade.GetMaxLevel(data.eType) ) return;

        // The data was read before UpgradeLevel, so the charge is the price for the level held at
        // click time, in the row's price type.
        if( LJCSVUpgrade.E_PRICETYPE.Cash == data.ePriceType )
            GSingletonMono<LJUserManager>.Inst.userInfo.nCash -= data.nCash;
        else
            GSingletonMono<LJUserManager>.Inst.userInfo.nGold -= data.nGold;
        // Levels read after this call are the new one, which the popup shows.
        GSingletonMono<LJUserManager>.Inst.UpgradeLevel( data.eType );

        GSingletonMono<GUIManager>.Inst.Get<LJUIUpgradeComplete>().ShowUpgrade( data.strName, GSingletonMono<LJUserManager>.Inst.GetUpgradeLevel(type).ToString() );
        GSingletonMono<GIgawManager>.Inst.retention( data.strIGAWorks );

        // Refreshed after the level change so the gauge and price show the next row.
        _UpdateLevel();
        _UpdateButton();
    }

    //-------------------------------------------
    // core-function
    //-------------------------------------------
    private void _UpdateLevel()
    {
        LJCSVUpgrade.S_Data data = GSingleton<LJCSVManager>.Inst.upgrade.GetData( type, GSingletonMono<LJUserManager>.Inst.GetUpgradeLevel(type) );
        
        int nLevel = GSingletonMono<LJUserManager>.Inst.GetUpgradeLevel(data.eType);
        
        // The first nLevel gauges are turned on; for example, level 3 with 6 gauges turns on
        // indices 0 to 2.
        for( int i = 0; i < arrGoGage.Length; ++i )
        {
            if( i < nLevel )
            {
                arrGoGage[i].SetActive(true);
            }
            else
            {
                arrGoGage[i].SetActive(false);
            }
        }
        
        switch( data.ePriceType )
        {
            case LJCSVUpgrade.E_PRICETYPE.Gold:
                // N0 adds group separators and no decimals, so 12500 shows as 12,500 in an English
                // culture.
                labelPrice.text = data.nGold.ToString("N0");
                break;
            case LJCSVUpgrade.E_PRICETYPE.Cash:
                labelPrice.text = data.nCash.ToString("N0");
                break;
        }

        labelInfo.text = Localization.Get(data.strInfo);
    }

    private void _UpdateButton()
    {
        LJCSVUpgrade.S_Data data = GSingleton<LJCSVManager>.Inst.upgrade.GetData( type, GSingletonMono<LJUserManager>.Inst.GetUpgradeLevel(type) );
        // Locked while the required floor is above the user's totalScore floor. The early return
        // leaves the buy view, button and collider as they were.
        if( data.nLimitFloor > GSingletonMono<LJUserManager>.Inst.totalScore.nFloor )
        {
            goLimit.SetActive(true);
            goUpgrade.SetActive(false);
            goMax.SetActive(false);
            labelLimit.text = string.Format( Localization.Get("unlock_desc"), data.nLimitFloor );
            spriteUpgrade.spriteName = "ic_random_box";
            return;
        }
        else
        {
            goLimit.SetActive(false);
            spriteUpgrade.spriteName = data.strSprite;
        }
        if( MAX_LEVEL <= GSingletonMono<LJUserManager>.Inst.GetUpgradeLevel(type) )
        {
            goUpgrade.SetActive(false);
            goMax.SetActive(true);
        }
        else
        {
            goUpgrade.SetActive(true);
            goMax.SetActive(false);
        }
        switch( data.ePriceType )
        {
            case LJCSVUpgrade.E_PRICETYPE.Gold:
                // Gold equal to the price counts as affordable.
                if( GSingletonMono<LJUserManager>.Inst.userInfo.nGold < data.nGold )
                {
                    boxCollider.enabled = false;
                    btnBuy.SetState( UIButtonColor.State.Disabled, true );
                }
                else
                {
                    boxCollider.enabled = true;
                    btnBuy.SetState( UIButtonColor.State.Normal, true );
                }
                break;
            case LJCSVUpgrade.E_PRICETYPE.Cash:
                if( GSingletonMono<LJUserManager>.Inst.userInfo.nCash < data.nCash )
                {
                    boxCollider.enabled = false;
                    btnBuy.SetState( UIButtonColor.State.Disabled, true );
                }
                else
                {
                    boxCollider.enabled = true;
                    btnBuy.SetState( UIButtonColor.State.Normal, true );
                }
                break;
        }
    }
}
