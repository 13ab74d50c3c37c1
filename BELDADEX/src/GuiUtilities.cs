/*
 * Static text helpers for forms: one shortens a string for display, and the other paints a label's
 * text straight onto a picture box's Graphics at the label's position, translated into the picture
 * box's coordinates.
 */
using System.Drawing;
using System.Security.Cryptography;
using System.Windows.Forms;
using System.Resources;
namespace BELDADEX {
	public sealed class GuiUtilities {
		#region Static variables
		public static bool PlanetOutlookEdition=false;
		#endregion
		private GuiUtilities() { }

		/// <summary>
		/// Strings longer than size are cut to size characters plus "...", so "abcdefgh" with size
		/// 5 gives "abcde..." (8 characters). Null and short strings come back unchanged.
		/// </summary>
		public static string FitStringToSize(string str, int size){
			if(str!=null ){
				if(str.Length>size){
					str=str.Substring(0,size)+"...";
				}
			}
			return str;
		}

		public static void DrawLabelOnPictureBox(Control sender, Label label, PictureBox target, Graphics grx){
			
			if(grx == null || label == null || sender == null || target == null){
				return;
			}

			// Label bounds are in the parent's coordinates, and subtracting target.Location moves
			// them into the picture box's space. For example, a label at (30, 40) over a box at
			// (10, 10) draws at (20, 30).
			Rectangle rect=label.Bounds;

			int x=rect.X - target.Location.X;
			int y=rect.Y - target.Location.Y;
			rect.X=x;
			rect.Y=y;
			
			SolidBrush sb= new SolidBrush(label.ForeColor);
          
			if(label.TextAlign == ContentAlignment.TopLeft){
				grx.DrawString(label.Text,label.Font,new SolidBrush(label.ForeColor),rect);
			}else if(label.TextAlign == ContentAlignment.TopCenter){

				SizeF sf=grx.MeasureString(label.Text,label.Font);
				// TopCenter centers the text across the sender's width, not the label's: a sender
				// width of 200 and text width of 60 give x 70 before the target offset.
				int newX=sender.Width/2 - (int)(sf.Width/2);
				newX=newX-target.Location.X;
				Rectangle rectN =new Rectangle(newX,rect.Y,(int)sf.Width,label.Height);
				grx.DrawString(label.Text,label.Font,sb,rectN);
			}else if(label.TextAlign == ContentAlignment.TopRight){
				SizeF sf=grx.MeasureString(label.Text,label.Font);
				int newX=(label.Width-(int)sf.Width)+label.Left;
				newX=newX-target.Location.X;
				Rectangle rectN =new Rectangle(newX,rect.Y,(int)sf.Width,(int)sf.Height);
				grx.DrawString(label.Text,label.Font,sb,rectN);
			}else if(label.TextAlign == ContentAlignment.MiddleLeft){
				SizeF sf=grx.MeasureString(label.Text,label.Font);
				float dif;
				if(sf.Width>label.Width){
					dif=sf.Height*2;
				}else{
					dif=label.Height-sf.Height;
				}
		
				int newX=label.Left;
				newX=newX-target.Location.X;
              
				// Worked example: label height 20 and text height 14 that fits give dif 6, res 7
				// and resN 7, so with a 50-pixel-tall target the text is drawn at y 50-20-7 = 23.
				if(dif< target.Height){
					int res=(label.Height-(int)dif)/2;
					int resN=(int)sf.Height-res;
					int newY = target.Height-label.Height-(resN);
					Rectangle rectN =new Rectangle(newX,newY,label.Width,label.Height);
					grx.DrawString(label.Text,label.Font,sb,rectN);
				}else{
					grx.DrawString(label.Text,label.Font,sb,rect);
				}
			}else{
				// Other alignments draw into the translated bounds with no alignment adjustment.
				grx.DrawString(label.Text,label.Font,sb,rect);
			}
			sb.Dispose();
		}
	}
}
