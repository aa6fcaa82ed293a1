using System.Drawing;
using System.Drawing.Text;

namespace JalroTra.DS.DigeXam.Classes
{
	/// <summary>
	/// A caption text with a hotkey marked by '&amp;' ("&amp;&amp;" is a plain '&amp;').
	/// </summary>
	public class HotkeyString
	{
		private string m_Text = "";
		private string m_Hotkey = "";

		public HotkeyString()
		{
		}

		/// <summary>
		/// Sets the caption and parses its hotkey.
		/// </summary>
		public string Text
		{
			get { return m_Text; }
			set
			{
				m_Text = value == null ? "" : value;
				m_Hotkey = "";
				for (int i = 0; i < m_Text.Length - 1; i++)
				{
					if (m_Text[i] != '&')
						continue;
					if (m_Text[i + 1] != '&')
					{
						m_Hotkey = m_Text.Substring(i + 1, 1);
						break;
					}
					i++;
				}
			}
		}

		/// <summary>
		/// Gets the hotkey letter, or "" when the text has none.
		/// </summary>
		public string Hotkey
		{
			get { return m_Hotkey; }
		}

		/// <summary>
		/// Draws the text without the '&amp;', the hotkey letter underlined.
		/// </summary>
		public void Draw(Graphics g, Font font, Brush brush, Rectangle rect)
		{
			if (m_Text.Length == 0)
				return;
			using (StringFormat format = new StringFormat(StringFormatFlags.NoWrap))
			{
				format.HotkeyPrefix = HotkeyPrefix.Show;
				g.DrawString(m_Text, font, brush, rect, format);
			}
		}
	}
}
