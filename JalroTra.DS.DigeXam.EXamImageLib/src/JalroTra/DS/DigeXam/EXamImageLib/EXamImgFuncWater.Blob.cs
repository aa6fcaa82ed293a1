namespace JalroTra.DS.DigeXam.EXamImageLib {
	using System;

	/// <summary>
	/// The blobs that Apply drops into the current height field, at Param.X, Param.Y (a negative
	/// coordinate picks a random spot) with Param.Radius and Param.Height, clipped to the field.
	/// </summary>
	public partial class EXamImgFuncWater {
		/// <summary>
		/// Raises every cell of the disc by Height.
		/// </summary>
		private void HeightBlob() {
			AddBlob(false);
		}

		/// <summary>
		/// Raises the disc as a cone: Height at the centre, falling to 0 at the rim.
		/// </summary>
		private void WarpBlob() {
			AddBlob(true);
		}

		private void AddBlob(bool Cone) {
			int width = myInputs[0].image.Info.Width;
			int height = myInputs[0].image.Info.Height;
			int[] H = myHpage == 0 ? myHeightField1 : myHeightField2;
			int X = Param.X < 0 ? rand.Next(width) : Param.X;
			int Y = Param.Y < 0 ? rand.Next(height) : Param.Y;
			int R = Param.Radius;

			for(int y = Math.Max(Y - R, 0); y < Math.Min(Y + R + 1, height); y++) {
				for(int x = Math.Max(X - R, 0); x < Math.Min(X + R + 1, width); x++) {
					int Dist2 = (x - X) * (x - X) + (y - Y) * (y - Y);
					if(Dist2 < R * R) {
						H[y * width + x] += Cone ? (int)((R - Math.Sqrt(Dist2)) * Param.Height / R) : Param.Height;
					}
				}
			}
		}
	}
}
