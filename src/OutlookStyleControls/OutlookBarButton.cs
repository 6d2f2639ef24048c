/*
 * Represents one button of an OutlookBar and paints it onto that bar's surface. The button takes
 * its size, gradient colours and font from its parent bar, so a parent is needed before painting;
 * the parameterless constructor creates a new OutlookBar for this. Setting Image or Text
 * invalidates the parent so the bar repaints. PaintButton fills a vertical gradient chosen by
 * enabled, selected and hover state, then draws the text and the image on top.
 */
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing.Drawing2D;

namespace OutlookStyleControls
{
	public class OutlookBarButton
	{
		//Members
		private bool enabled;
		protected Image image;
		protected object tag;
		/// <summary>
		/// Owning bar. Height and Width fall back to fixed sizes when this is null, but the Image
		/// and Text setters and PaintButton use it without checking.
		/// </summary>
		protected OutlookBar parent;
		protected string text;
		protected int height;

		[Category("Behavior"),
		Description("Indicates wether the button is enabled"),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public bool Enabled
		{
			get{return enabled;}
			set{enabled = value;}
		}

		[Category("Data"),
		Description("The image that will be displayed on the button"),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public Image Image
		{
			get{return image;}
			set
			{
				image = value;
				parent.Invalidate();
			}
		}

		[Category("Appearance"),
		Description("User-defined data to be associated with the button"),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public object Tag
		{
			get{return tag;}
			set{tag = value;}
		}

		public OutlookBarButton()
		{
			enabled = true;
			this.parent = new OutlookBar();
			this.text = "";
		}

		public OutlookBarButton(OutlookBar parent)
		{
			enabled = true;
			this.parent = parent;
			this.text = "";
		}

		internal OutlookBar Parent
		{
			get{return parent;}
			set{parent = value;}
		}

		[Category("Appearance"),
		Description("The text that will be displayed on the button"),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public string Text
		{
			get{return text;}
			set
			{
				text = value;
				parent.Invalidate();
			}
		}

		public int Height
		{
			get
			{
				if(parent != null)
				{
					return parent.ButtonHeight;
				}
				else
				{
					return 30;
				}
			}
		}	

		public int Width
		{
			get
			{
				if(parent != null)
				{
					// Buttons are two pixels narrower than the bar; for example, a 150-pixel bar
					// gives 148-pixel buttons.
					return parent.Width - 2;
				}
				else
				{
					return 60;	
				}
			}
		}

		public void PaintButton(Graphics graphics, int x, int y, bool IsSelected, bool IsHovering)
		{
			Brush gradientBrush;
			// The gradient bounds start at x 0 and span one button height, so each 90-degree brush
			// runs from top to bottom across exactly one button.
			Rectangle rect = new Rectangle(0, y, Width, Height);

			//Is the button enabled?
			if(enabled)
			{
				//Is this item selected?
				if(IsSelected)
				{
					//Is the mouse hovering over this button?
					if(IsHovering)
					{
						// When the button is both selected and hovered, the selected colour order
						// is reversed to put the dark colour on top, so hovering still changes how
						// a selected button looks.
						gradientBrush = new LinearGradientBrush(rect, parent.GradientButtonSelectedDark, parent.GradientButtonSelectedLight, 90f);
					}
					else
					{
						gradientBrush = new LinearGradientBrush(rect, parent.GradientButtonSelectedLight, parent.GradientButtonSelectedDark, 90f);
					}
				}
				else
				{
					//Is the mouse hovering over this button?
					if(IsHovering)
					{
						gradientBrush = new LinearGradientBrush(rect, parent.GradientButtonHoverLight, parent.GradientButtonHoverDark, 90f);
					}
					else
					{
						gradientBrush = new LinearGradientBrush(rect, parent.GradientButtonNormalLight, parent.GradientButtonNormalDark, 90f);
					}
				}
			}
			else
			{
				//Disabled button, just use normal colours
				gradientBrush = new LinearGradientBrush(rect, parent.GradientButtonNormalLight, parent.GradientButtonNormalDark, 90f);
			}

			//Fill 'er up
			graphics.FillRectangle(gradientBrush, x, y, Width, Height);

			//Free resource
			gradientBrush.Dispose();

			//Draw text if required
			if(text.Length > 0)
			{
				// Text starts 36 pixels in, to the right of the image slot, and is centred
				// vertically with integer division; a 30-pixel button with a 13-pixel font draws
				// at y + 15 - 6 = y + 9.
				graphics.DrawString(Text, parent.Font, Brushes.Black, 12 + 24, y + (Height / 2) - (parent.Font.Height / 2));
			}

			//Draw image
			if(image != null)
			{
				// Centres the image in a 24-pixel slot that starts at 6; a 16-pixel-wide image
				// lands at 6 + 12 - 8 = 10.
				graphics.DrawImage(image, 6 + (24 / 2) - (image.Width / 2), y + (Height / 2) - (image.Height / 2), image.Width, image.Height);
			}
		}
	}
}
