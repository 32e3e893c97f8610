/*
 * Builds one label that lists each GardenManaContainer's name and red count on its own line. The
 * close button is wired to play a tap sound and close.
 */
using UnityEngine;
using LitJson.CalreTo;

/// <summary>
/// 所持マナ表示
/// Lists each garden mana the player holds with its count.
/// </summary>
public class PopupManaDisp : PopupStackable
{
    public class Builder
    {
        public GardenManaContainer[] mana;

        public Builder SetMana(GardenManaContainer[] _mana)
        {
            mana = _mana;
            return this;
        }

        public PopupManaDisp Open ()
        {
            PopupManaDisp dialog = PopupManaDisp.load<PopupManaDisp> ( "Prefabs/Frontmost/PopupManaDisp" );
            dialog.internal_open ( this );
            return dialog;
        }
    }

    [SerializeField]
    private UILabel m_ManaLabel;
    [SerializeField]
    private OnClickCallAction m_Close;

    void internal_open ( Builder builder )
    {
        string text = string.Empty;
        // A null array leaves the label empty instead of failing.
        if ( builder.mana != null )
        {
            foreach ( GardenManaContainer mana in builder.mana )
            {
                // "[-]" ends the red colour started before the count, so the next line's name is
                // in the default colour.
                text += mana.mana_name + "：[ff0000]" + mana.mana_count + "[-]\n";
            }
        }
        m_ManaLabel.text = text;

        //閉じるボタン
        m_Close.m_Action = delegate {
            CommonAudio.PlaySE ( CommonAudio.SE.NOMAL_TAP );
            close ();
        };
        appear ();
    }
}
