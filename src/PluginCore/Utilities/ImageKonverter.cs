using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using PluginCore.Managers;

namespace PluginCore.Utilities
{
	/// <summary>
	/// ImageKonverter 影像轉換
	/// </summary>
	public class ImageKonverter
	{
		#region 1. Image to Icon
		/// <summary>
		/// Image To Icon
		/// </summary>
		/// <param name="image"></param>
		public static Icon ImageToIcon(Image image)
		{
			// The icon uses the handle from GetHicon, so the bitmap can be disposed once the icon
			// is made.
			try {
				Bitmap bitmap	= new Bitmap(image);
				IntPtr hIcon	= bitmap.GetHicon();
				Icon icon		= Icon.FromHandle(hIcon);
				bitmap.Dispose();
				
				return icon;			
			} catch (Exception ex) {
				// On failure the error is shown and null is returned, so callers must handle null.
				ErrorManager.ShowError(ex);
				return null;
			}
		}
		#endregion
		
		#region 2. Image To Gray
		/// <summary>
		/// Image to Grayscake
		/// </summary>
		/// <param name="image">可以為任何Graphic類型轉為Graymap</param>
		public static Image ImageToGrayscale(Image image)
		{	
			//- Instance
			Bitmap grayMap;				//- 派生自Image，用来方便操作灰色印图
			ImageAttributes grayAdjust;	//- 设定绘图时的属性
			Graphics grayGraph;			//- 用来在grayMap上绘图
			ColorMatrix grayMatrix;		//- 控制Red、Green、Blue
			
			try {
								
				//- An Empty bitmap which will hold the altered image
				grayMap = new Bitmap(image.Width, image.Height);
				
				//- Graph object to make the grayscale image using the original and GraysScale image
				grayGraph = Graphics.FromImage(grayMap);
							
				/* 
				 * Create the grayscale ColorMatrix, which has 5x5 row and column order.
				 * 1. A ColorMatrix object represents a 5 ×5 matrix of real numbers and is used 
				 *    in matrix multiplications to transform image colors.
				 * 2. A ColorMatrix object has a default identity matrix that can then be set to the 
				 *    desired values. The colors in a source bitmap or metafile image can be transformed 
				 *    according to the ColorMatrix object when the source image is drawn using one of the 
				 *    Graphics::DrawImage methods, such as Graphics::DrawImage(Image*, Rect, INT, INT, UINT,
				 *    UINT, ImageAttributes*, DrawImageAbort, Void*).
				 * 3. In general, the colors in a source image are represented as elements of a 5-element 
				 *    color vector. A color vector contains four image components, each component is 
				 *    represented by a single real number. The image components, in order, are as follows: 
				 *    red, green, blue, and alpha (transparency). Given a color vector [r0 g0 b0 a0 1],
				 *    a matrix multiplication is performed with the ColorMatrix object as follows: 
				 *    r1 g1 b1 a1 1 = [r0 g0 b0 a0 1] × matrix.
				 */
				float[][] colorMatrixElements = { 
					new float[] {0.3f, 0.3f, 0.3f, 0, 0},
					new float[] {0.59f, 0.59f, 0.59f, 0, 0},
					new float[] {0.11f, 0.11f, 0.11f, 0, 0},
					new float[] {0, 0, 0, 1, 0},
					new float[] {0, 0, 0, 0, 1}};
				// Rows are input channels and columns are outputs, so each of R, G and B becomes
				// 0.3R + 0.59G + 0.11B. Pure red 255 gives about 76 in all three. The weights sum
				// to 1, so white stays white, and alpha passes through.
				grayMatrix = new ColorMatrix(colorMatrixElements);
				
				//- Apply the New ColorMatrix
				grayAdjust = new ImageAttributes();
				grayAdjust.SetColorMatrix(grayMatrix);
				
				//- Draw the Image with Adjusted ColorMatrix Attributes
				grayGraph.DrawImage(image, 
				                    new Rectangle(0, 0, image.Width, image.Height),
				                    0, 0, image.Width, image.Height,
				                    GraphicsUnit.Pixel, grayAdjust);
				
				//- 释放绘图物件的资源
				grayGraph.Dispose();
				
				// The caller owns the returned bitmap.
				return grayMap;
				
			} catch (Exception ex) {
				ErrorManager.ShowError(ex);
				// On failure the same source object is returned, not a copy, so callers may get
				// their own image back.
				return image;
			}
		}
		#endregion
		
		#region 3. Image to Deep Blue
		public static Image ImageToDeepBlue(Image image)
		{	
			//- Instance
			Bitmap grayMap;
			ImageAttributes grayAdjust;
			Graphics grayGraph;
			ColorMatrix grayMatrix;
			
			try {
				grayMap = new Bitmap(image.Width, image.Height);
				grayGraph = Graphics.FromImage(grayMap);
				
				// Red is scaled by 0.35 and green by 0.7, and blue is kept. The last row adds 0.02
				// to alpha, so fully transparent pixels gain slight opacity. White becomes about
				// (89, 178, 255).
				float[][] colorMatrixElements = { 
					new float[] {0.35f, 0, 0, 0, 0},
					new float[] {0, 0.7f, 0, 0, 0},
					new float[] {0, 0, 1, 0, 0},
					new float[] {0, 0, 0, 1, 0},
					new float[] {0, 0, 0, 0.02f, 1}};
				grayMatrix = new ColorMatrix(colorMatrixElements);
				grayAdjust = new ImageAttributes();
				grayAdjust.SetColorMatrix(grayMatrix);
				
				grayGraph.DrawImage(image, 
				                    new Rectangle(0, 0, image.Width, image.Height),
				                    0, 0, image.Width, image.Height,
				                    GraphicsUnit.Pixel, grayAdjust);		
				grayGraph.Dispose();
				
				return grayMap;
			} catch (Exception ex) {
				ErrorManager.ShowError(ex);
				return image;
			}
		}
		#endregion

		#region 4. Image to Orange
		public static Image ImageToOrange(Image image)
		{	
			//- Instance
			Bitmap grayMap;
			ImageAttributes grayAdjust;
			Graphics grayGraph;
			ColorMatrix grayMatrix;
			
			try {
				grayMap = new Bitmap(image.Width, image.Height);
				grayGraph = Graphics.FromImage(grayMap);
				
				// The translation row adds 1 to red, forcing it to full. Green is scaled by 0.77,
				// and blue is scaled by 0.31 plus 0.19. Black becomes about (255, 0, 48) and white
				// about (255, 196, 127).
				float[][] colorMatrixElements = { 
					new float[] {1, 0, 0, 0, 0},
					new float[] {0, 0.77f, 0, 0, 0},
					new float[] {0, 0, 0.31f, 0, 0},
					new float[] {0, 0, 0, 1, 0},
					new float[] {1, 0, 0.19f, 0, 1}};
				grayMatrix = new ColorMatrix(colorMatrixElements);
				grayAdjust = new ImageAttributes();
				grayAdjust.SetColorMatrix(grayMatrix);
				
				grayGraph.DrawImage(image, 
				                    new Rectangle(0, 0, image.Width, image.Height),
				                    0, 0, image.Width, image.Height,
				                    GraphicsUnit.Pixel, grayAdjust);
				
				grayGraph.Dispose();
				return grayMap;
			} catch (Exception ex) {
				ErrorManager.ShowError(ex);
				return image;
			}
		}
		#endregion
		
		#region 5. Resize Image
		/// <summary>
		/// 縮放影像大小
		/// <param name="image">來源影像</param>
		/// <param name="newWidth">縮放寬度</param>
		/// <param name="newHeight">縮放高度</param>
		/// </summary>
		/// <remarks>
		/// Graphics的CompositingQuality、InterpolationMode、SmoothingMode，影響Graphics.DrawImage的品質
		/// </remarks>
		/// <returns>Bitmap as Image</returns>
		public static Image ResizeImage(Image image, int newWidth, int newHeight)
		{
			try {
				// A zero or negative size makes Bitmap throw, so the source image comes back
				// unchanged. The aspect ratio is not kept, and the image is stretched to fill.
				Bitmap bitmap = new Bitmap(newWidth, newHeight);
				Graphics grafObj = Graphics.FromImage(bitmap);
				
				grafObj.CompositingQuality	= CompositingQuality.HighQuality;
				grafObj.InterpolationMode	= InterpolationMode.HighQualityBicubic;
				grafObj.SmoothingMode		= SmoothingMode.HighQuality;
				grafObj.DrawImage(image, 0, 0, newWidth, newHeight);
				grafObj.Dispose();
				
				return bitmap;
			} catch (Exception ex) {
				ErrorManager.ShowError(ex);
				return image;
			}
		}
		#endregion
		
	}//class_end
}
