using System;

namespace DraleNor
{
    /// <summary>
    /// The tooth label of an image. Tooth ids 1 to 10 are regions (upper/lower left/right and the
    /// bitewings); 11 to 48 are FDI permanent teeth (quadrant, position). The label follows VixWin's
    /// numbering at construction: FDI ("11", child "51") or US ("1".."32", child "A".."T").
    /// Children have no teeth at positions 6 to 8.
    /// </summary>
    public class VxTeeth
    {
        private static readonly string[] s_regions = { "UL", "UR", "LR", "LL", "BWLC", "BWRC", "BWLI", "BWLM", "BWRI", "BWRM" };

        private string m_teeth;

        public VxTeeth(int toothId, bool childTeeth)
        {
            m_teeth = Label(toothId, childTeeth, VixWin.DisplayUSToothNumbering);
        }

        public string Teeth
        {
            get
            {
                return m_teeth;
            }
            set
            {
                m_teeth = value;
            }
        }

        private static string Label(int toothId, bool childTeeth, bool usNumbering)
        {
            if ((toothId >= 1) && (toothId <= s_regions.Length))
                return s_regions[toothId - 1];

            int quadrant = toothId / 10;
            int position = toothId % 10;
            if ((quadrant < 1) || (quadrant > 4) || (position < 1) || (position > 8) || (childTeeth && (position > 5)))
                return "";
            if (!usNumbering)
                return childTeeth ? ((quadrant + 4) * 10 + position).ToString() : toothId.ToString();

            // US numbering runs round the upper jaw from the patient's right, then back round the
            // lower jaw: quadrants 1 and 3 count towards the midline, 2 and 4 away from it.
            int lower = (quadrant - 1) / 2;
            bool towardsMidline = (quadrant % 2) == 1;
            if (childTeeth)
                return ((char)('A' + lower * 10 + (towardsMidline ? 5 - position : 4 + position))).ToString();
            return (lower * 16 + (towardsMidline ? 9 - position : 8 + position)).ToString();
        }
    }
}
