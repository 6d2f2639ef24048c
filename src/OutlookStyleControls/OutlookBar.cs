using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Collections.ObjectModel;

namespace OutlookStyleControls
{
	/// <summary>
	/// An Outlook-style bar: a column of buttons, ButtonHeight apart, each painted by
	/// OutlookBarButton.PaintButton as normal, hovered, selected or disabled.
	/// </summary>
	public class OutlookBar : Control
	{
		//Members
		private int m_iButtonHeight;
		private OutlookBarButtonCollection m_objButtons;
		private OutlookBarButton m_objSelectedButton;
		private OutlookBarButton m_objHoveringButton;
		private Color m_clrNormalLight;
		private Color m_clrNormalDark;
		private Color m_clrHoverLight;
		private Color m_clrHoverDark;
		private Color m_clrSelectedLight;
		private Color m_clrSelectedDark;

		/// <summary>
		/// Handles a click on an enabled button, after it has been selected.
		/// </summary>
		public delegate void OnButtonClicked(OutlookBarButton p_objButton);
		public event OnButtonClicked ButtonClicked;

		/// <summary>
		/// Buttons are 30 pixels high and painted in blue, yellow and orange gradients until set
		/// otherwise.
		/// </summary>
		public OutlookBar()
		{
			m_iButtonHeight = 30;
			m_objButtons = new OutlookBarButtonCollection(this);
			m_clrNormalLight = Color.FromArgb(227, 239, 255);
			m_clrNormalDark = Color.FromArgb(123, 164, 224);
			m_clrHoverLight = Color.FromArgb(255, 255, 220);
			m_clrHoverDark = Color.FromArgb(247, 192, 91);
			m_clrSelectedLight = Color.FromArgb(251, 230, 148);
			m_clrSelectedDark = Color.FromArgb(238, 149, 21);
			this.SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.UserPaint | ControlStyles.ResizeRedraw, true);
		}

		[Category("Behavior"),
		Description("The buttons of the bar, from top to bottom"),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public OutlookBarButtonCollection Buttons
		{
			get{return m_objButtons;}
		}

		[Category("Appearance"),
		Description("The height of each button")]
		public int ButtonHeight
		{
			get{return m_iButtonHeight;}
			set
			{
				m_iButtonHeight = value;
				Invalidate();
			}
		}

		[Category("Appearance"), Description("Top colour of a button in its normal state")]
		public Color GradientButtonNormalLight
		{
			get{return m_clrNormalLight;}
			set{m_clrNormalLight = value; Invalidate();}
		}

		[Category("Appearance"), Description("Bottom colour of a button in its normal state")]
		public Color GradientButtonNormalDark
		{
			get{return m_clrNormalDark;}
			set{m_clrNormalDark = value; Invalidate();}
		}

		[Category("Appearance"), Description("Top colour of a button the mouse is over")]
		public Color GradientButtonHoverLight
		{
			get{return m_clrHoverLight;}
			set{m_clrHoverLight = value; Invalidate();}
		}

		[Category("Appearance"), Description("Bottom colour of a button the mouse is over")]
		public Color GradientButtonHoverDark
		{
			get{return m_clrHoverDark;}
			set{m_clrHoverDark = value; Invalidate();}
		}

		[Category("Appearance"), Description("Top colour of the selected button")]
		public Color GradientButtonSelectedLight
		{
			get{return m_clrSelectedLight;}
			set{m_clrSelectedLight = value; Invalidate();}
		}

		[Category("Appearance"), Description("Bottom colour of the selected button")]
		public Color GradientButtonSelectedDark
		{
			get{return m_clrSelectedDark;}
			set{m_clrSelectedDark = value; Invalidate();}
		}

		/// <summary>
		/// Paints the buttons one under another, ButtonHeight apart, starting at the top.
		/// </summary>
		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			for(int i = 0; i < m_objButtons.Count; i++)
			{
				OutlookBarButton objButton = m_objButtons[i];
				objButton.PaintButton(e.Graphics, 1, i * m_iButtonHeight, objButton == m_objSelectedButton, objButton == m_objHoveringButton);
			}
		}

		/// <summary>
		/// Returns the button under the point y, or null below the last button.
		/// </summary>
		private OutlookBarButton ButtonAt(int y)
		{
			int iIndex = y / m_iButtonHeight;
			if(y >= 0 && iIndex < m_objButtons.Count)
			{
				return m_objButtons[iIndex];
			}
			return null;
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			OutlookBarButton objButton = ButtonAt(e.Y);
			if(objButton != m_objHoveringButton)
			{
				m_objHoveringButton = objButton;
				Invalidate();
			}
		}

		protected override void OnMouseLeave(System.EventArgs e)
		{
			base.OnMouseLeave(e);
			m_objHoveringButton = null;
			Invalidate();
		}

		/// <summary>
		/// A click on an enabled button selects it and tells the owner; a disabled button is
		/// neither selected nor reported.
		/// </summary>
		protected override void OnMouseClick(MouseEventArgs e)
		{
			base.OnMouseClick(e);
			OutlookBarButton objButton = ButtonAt(e.Y);
			if(objButton != null && objButton.Enabled)
			{
				m_objSelectedButton = objButton;
				Invalidate();
				if(ButtonClicked != null)
				{
					ButtonClicked(objButton);
				}
			}
		}
	}

	/// <summary>
	/// The buttons of an OutlookBar, in order. Adding a button makes the bar its parent.
	/// </summary>
	public class OutlookBarButtonCollection : Collection<OutlookBarButton>
	{
		private OutlookBar m_objOwner;

		internal OutlookBarButtonCollection(OutlookBar p_objOwner)
		{
			m_objOwner = p_objOwner;
		}

		protected override void InsertItem(int index, OutlookBarButton item)
		{
			item.Parent = m_objOwner;
			base.InsertItem(index, item);
			m_objOwner.Invalidate();
		}
	}
}
