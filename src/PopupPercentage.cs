/*
 * Shows a rates popup for a ProductListContainer. Builder.Set stores the container, and
 * Builder.open loads the prefab and calls internal_open, which wires the close button, fills the
 * labels and resets the scroll view before appearing.
 */
using UnityEngine;

public class PopupPercentage : PopupStackable
{
	[SerializeField] OnClickCallAction m_Close;

	[SerializeField] UILabel[] m_Rate = null;

	[SerializeField] UILabel m_Sentence = null;

    [SerializeField]
    private UIScrollView m_ScrollView;

	void internal_open(Builder builder)
	{
		m_Close.m_Action = () =>
		{
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			close();
		};

		// m_Rate needs at least four labels. Index 0 gets Rate6, stepping down to index 3, which
		// gets Rate3.
		m_Rate[0].text = builder.MyContainer.Rate6;
		m_Rate[1].text = builder.MyContainer.Rate5;
		m_Rate[2].text = builder.MyContainer.Rate4;
		m_Rate[3].text = builder.MyContainer.Rate3;

		m_Sentence.text = builder.MyContainer.Info;
        m_ScrollView.ResetPosition();
        appear(null);
	}

	public class Builder
	{
		public ProductListContainer MyContainer;
		
		public Builder Set( ProductListContainer container )
		{
			MyContainer = container;

			return this;
		}

		public PopupPercentage open()
		{
			var dlg = load<PopupPercentage>("Prefabs/Frontmost/PopupPercentage");

			dlg.internal_open( this );

			return dlg;
		}

	}

}
