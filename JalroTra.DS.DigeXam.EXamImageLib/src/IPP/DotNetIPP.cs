/*
 * Plain integer width/height and rectangle structs, filled field by field through their
 * constructors.
 */
namespace IPP {
	internal struct IppiSize {
		public int width;
		public int height;
		public IppiSize(int w, int h) {
			width = w;
			height = h;
		}
	}

	internal struct IppiRect {
		public int x;
		public int y;
		public int width;
		public int height;
		public IppiRect(int x, int y, int w, int h) {
			this.x = x;
			this.y = y;
			this.width = w;
			this.height = h;
		}
	}
}
