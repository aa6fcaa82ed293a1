/*
 * Integer x, y pair handed to IPP routines, such as a filter anchor.
 */
namespace IPP
{
	internal struct IppiPoint
	{
		public int x;
		public int y;

		public IppiPoint(int x, int y)
		{
			this.x = x;
			this.y = y;
		}
	}
}
