/*
 * Checks with NUnit that VxTeethTest produces the expected tooth string for each FDI position 1 to
 * 8 in all four quadrants, once for adults and once with the child flag set. Each test builds one
 * VxTeethTest from a label, an integer tooth number, a child flag and a string, then compares its
 * Result with its Expected and passes Name as the failure message. Half the tests rely on the
 * constructor alone. The other half pass 1 as the integer and then assign the Teeth property
 * before reading Result. The display mode is a static flag on VxTeethTest, so the fixture setup
 * switches it off once before any test and the teardown writes the saved value back afterwards.
 */
using NUnit.Framework;

namespace AlvaDor
{
    /// <summary>
    /// Deriving from NUnit's AssertionHelper supplies the Expect and EqualTo members that every
    /// test calls. The class holds 128 tests: 64 rely on construction only and 64 assign Teeth,
    /// each half split evenly between adult and child cases. The field must keep its value from
    /// Init to Dispose, which works because NUnit runs the fixture setup, all tests and the
    /// teardown on one fixture object.
    /// </summary>
    [TestFixture]
    public class VxTeethTests_FDI : AssertionHelper
    {
        /// <summary>
        /// Keeps the value that the static VxTeethTest.DisplayUSToothNumbering flag had before this
        /// fixture ran, so Dispose can give it back unchanged to whatever runs next.
        /// </summary>
        public bool SavedToothNumbering;

        /// <summary>
        /// Runs once before the first test of the fixture, not before each test. The flag therefore
        /// stays at the value set here for all 128 cases, unless a test changes it.
        /// </summary>
        [TestFixtureSetUp]
        public void Init()
        {
            // The old value has to be saved before the next line overwrites it. With the two lines
            // swapped, false would be saved and the teardown would leave the flag off for later
            // fixtures.
            SavedToothNumbering = VxTeethTest.DisplayUSToothNumbering;
            // All expectations in this fixture are written with this flag off, so it is forced to
            // false here rather than taken from whatever state earlier fixtures left.
            VxTeethTest.DisplayUSToothNumbering = false;
        }

        /// <summary>
        /// Runs once after the last test of the fixture. Putting back the saved value keeps the
        /// shared static flag from carrying this fixture's setting into fixtures that run later.
        /// </summary>
        [TestFixtureTearDown]
        public void Dispose()
        {
            // Reads the instance field written in Init, so both methods must run on the same
            // fixture object for the original value to come back.
            VxTeethTest.DisplayUSToothNumbering = SavedToothNumbering;
        }

        #region FDI_Adult initialization tests

        #region Adult 1st Quadrant

        /// <summary>
        /// Constructor-only adult cases: the integer equals the FDI code and the child flag is
        /// false, so the expected string is the same two digits, e.g. 11 with false is paired with
        /// "11".
        /// </summary>
        [Test]
        public void VxTeethTest_FDI_Adult_11()
        {
            // The label, tooth number, child flag and expected string are all fixed at
            // construction. Result is read right afterwards with no other setup.
            VxTeethTest test = new VxTeethTest("FDI_Adult_11", 11, false, "11");

            // Expect with EqualTo is NUnit's constraint-based equality check. Passing test.Name as
            // the message makes a failure report show which tooth case broke.
            Expect(test.Result, EqualTo(test.Expected), test.Name);
        }

        [Test]
        public void VxTeethTest_FDI_Adult_12()
        {
            // In FDI the first digit is the quadrant and the second the position, so 12 is
            // position 2 of quadrant 1 and is expected as "12".
            VxTeethTest test = new VxTeethTest("FDI_Adult_11", 12, false, "12");

            Expect(test.Result, EqualTo(test.Expected), test.Name);
        }

        [Test]
        public void VxTeethTest_FDI_Adult_13()
        {
            // Position 3 of quadrant 1: 13 with false is paired with "13".
            VxTeethTest test = new VxTeethTest("FDI_Adult_13", 13, false, "13");

            Expect(test.Result, EqualTo(test.Expected), test.Name);
        }

        [Test]
        public void VxTeethTest_FDI_Adult_14()
        {
            // 14 is position 4 of quadrant 1, and its expected text again matches the integer
            // digit for digit.
            VxTeethTest test = new VxTeethTest("FDI_Adult_14", 14, false, "14");

            Expect(test.Result, EqualTo(test.Expected), test.Name);
        }

        [Test]
        public void VxTeethTest_FDI_Adult_15()
        {
            // 15 is the last position in quadrant 1 that also exists as a primary tooth, which is
            // why the child cases further down change at this point while the adult cases do not.
            VxTeethTest test = new VxTeethTest("FDI_Adult_15", 15, false, "15");

            Expect(test.Result, EqualTo(test.Expected), test.Name);
        }

        [Test]
        public void VxTeethTest_FDI_Adult_16()
        {
            // Positions 6 to 8 exist only among adult teeth, so 16 with false still expects a full
            // code, "16".
            VxTeethTest test = new VxTeethTest("FDI_Adult_16", 16, false, "16");

            Expect(test.Result, EqualTo(test.Expected), test.Name);
        }

        [Test]
        public void VxTeethTest_FDI_Adult_17()
        {
            // 17 with false is paired with "17", following the same digit-for-digit rule.
            VxTeethTest test = new VxTeethTest("FDI_Adult_17", 17, false, "17");

            Expect(test.Result, EqualTo(test.Expected), test.Name);
        }

        [Test]
        public void VxTeethTest_FDI_Adult_18()
        {
            // Position 8 is the last in an adult quadrant, so 18 ends quadrant 1 and the next
            // group starts again at position 1.
            VxTeethTest test = new VxTeethTest("FDI_Adult_18", 18, false, "18");

            Expect(test.Result, EqualTo(test.Expected), test.Name);
        }

        #endregion

        #region Adult 2nd Quadrant

        /// <summary>
        /// Quadrant 2 keeps the same positions with first digit 2: 21 with false is paired with
        /// "21".
        /// </summary>
        [Test]
        public void VxTeethTest_FDI_Adult_21()
        {
            VxTeethTest test = new VxTeethTest("FDI_Adult_21", 21, false, "21");

            Expect(test.Result, EqualTo(test.Expected), test.Name);
        }

        [Test]
        public void VxTeethTest_FDI_Adult_22()
        {
            // 22 is position 2 of quadrant 2.
            VxTeethTest test = new VxTeethTest("FDI_Adult_22", 22, false, "22");

            Expect(test.Result, EqualTo(test.Expected), test.Name);
        }

        [Test]
        public void VxTeethTest_FDI_Adult_23()
        {
            // 23 with false is paired with "23".
            VxTeethTest test = new VxTeethTest("FDI_Adult_23", 23, false, "23");

            Expect(test.Result, EqualTo(test.Expected), test.Name);
        }

        [Test]
        public void VxTeethTest_FDI_Adult_24()
        {
            // 24 with false is paired with "24".
            VxTeethTest test = new VxTeethTest("FDI_Adult_24", 24, false, "24");

            Expect(test.Result, EqualTo(test.Expected), test.Name);
        }

        [Test]
        public void VxTeethTest_FDI_Adult_25()
        {
            // 25 is the fifth position of quadrant 2.
            VxTeethTest test = new VxTeethTest("FDI_Adult_25", 25, false, "25");

            Expect(test.Result, EqualTo(test.Expected), test.Name);
        }

        [Test]
        public void VxTeethTest_FDI_Adult_26()
        {
            // 26 with false is paired with "26". Its child counterpart further down expects an
            // empty string.
            VxTeethTest test = new VxTeethTest("FDI_Adult_26", 26, false, "26");

            Expect(test.Result, EqualTo(test.Expected), test.Name);
        }

        [Test]
        public void VxTeethTest_FDI_Adult_27()
        {
            // 27 with false is paired with "27".
            VxTeethTest test = new VxTeethTest("FDI_Adult_27", 27, false, "27");

            Expect(test.Result, EqualTo(test.Expected), test.Name);
        }

        [Test]
        public void VxTeethTest_FDI_Adult_28()
        {
            // 28 is the highest code of quadrant 2 and ends this group of eight.
            VxTeethTest test = new VxTeethTest("FDI_Adult_28", 28, false, "28");

            Expect(test.Result, EqualTo(test.Expected), test.Name);
        }

        #endregion

        #region Adult 3rd Quadrant

        /// <summary>
        /// Quadrant 3 follows the same rule: the integer 31 with the flag false is paired with the
        /// string "31".
        /// </summary>
        [Test]
        public void VxTeethTest_FDI_Adult_31()
        {
            // 31 is position 1 of quadrant 3, so its expected text starts with the quadrant digit
            // 3.
            VxTeethTest test = new VxTeethTest("FDI_Adult_24", 31, false, "31");

            Expect(test.Result, EqualTo(test.Expected), test.Name);
        }

        [Test]
        public void VxTeethTest_FDI_Adult_32()
        {
            // 32 with false is paired with "32".
            VxTeethTest test = new VxTeethTest("FDI_Adult_23", 32, false, "32");

            Expect(test.Result, EqualTo(test.Expected), test.Name);
        }

        [Test]
        public void VxTeethTest_FDI_Adult_33()
        {
            // 33 with false is paired with "33".
            VxTeethTest test = new VxTeethTest("FDI_Adult_22", 33, false, "33");

            Expect(test.Result, EqualTo(test.Expected), test.Name);
        }

        [Test]
        public void VxTeethTest_FDI_Adult_34()
        {
            // 34 with false is paired with "34".
            VxTeethTest test = new VxTeethTest("FDI_Adult_21", 34, false, "34");

            Expect(test.Result, EqualTo(test.Expected), test.Name);
        }

        [Test]
        public void VxTeethTest_FDI_Adult_35()
        {
            // 35 with false is paired with "35".
            VxTeethTest test = new VxTeethTest("FDI_Adult_20", 35, false, "35");

            Expect(test.Result, EqualTo(test.Expected), test.Name);
        }

        [Test]
        public void VxTeethTest_FDI_Adult_36()
        {
            // 36 with false is paired with "36", a position that has no primary counterpart.
            VxTeethTest test = new VxTeethTest("FDI_Adult_19", 36, false, "36");

            Expect(test.Result, EqualTo(test.Expected), test.Name);
        }

        [Test]
        public void VxTeethTest_FDI_Adult_37()
        {
            // 37 with false is paired with "37".
            VxTeethTest test = new VxTeethTest("FDI_Adult_18", 37, false, "37");

            Expect(test.Result, EqualTo(test.Expected), test.Name);
        }

        [Test]
        public void VxTeethTest_FDI_Adult_38()
        {
            // 38 ends quadrant 3 at position 8.
            VxTeethTest test = new VxTeethTest("FDI_Adult_17", 38, false, "38");

            Expect(test.Result, EqualTo(test.Expected), test.Name);
        }

        #endregion

        #region Adult 4th Quadrant

        /// <summary>
        /// Quadrant 4 completes the adult set: 41 with false is paired with "41".
        /// </summary>
        [Test]
        public void VxTeethTest_FDI_Adult_41()
        {
            VxTeethTest test = new VxTeethTest("FDI_Adult_41", 41, false, "41");

            Expect(test.Result, EqualTo(test.Expected), test.Name);
        }

        [Test]
        public void VxTeethTest_FDI_Adult_42()
        {
            // 42 with false is paired with "42".
            VxTeethTest test = new VxTeethTest("FDI_Adult_42", 42, false, "42");

            Expect(test.Result, EqualTo(test.Expected), test.Name);
        }

        [Test]
        public void VxTeethTest_FDI_Adult_43()
        {
            // 43 with false is paired with "43".
            VxTeethTest test = new VxTeethTest("FDI_Adult_43", 43, false, "43");

            Expect(test.Result, EqualTo(test.Expected), test.Name);
        }

        [Test]
        public void VxTeethTest_FDI_Adult_44()
        {
            // 44 with false is paired with "44".
            VxTeethTest test = new VxTeethTest("FDI_Adult_44", 44, false, "44");

            Expect(test.Result, EqualTo(test.Expected), test.Name);
        }

        [Test]
        public void VxTeethTest_FDI_Adult_45()
        {
            // 45 is the last position in quadrant 4 with a primary counterpart, 85.
            VxTeethTest test = new VxTeethTest("FDI_Adult_45", 45, false, "45");

            Expect(test.Result, EqualTo(test.Expected), test.Name);
        }

        [Test]
        public void VxTeethTest_FDI_Adult_46()
        {
            // 46 with false is paired with "46".
            VxTeethTest test = new VxTeethTest("FDI_Adult_46", 46, false, "46");

            Expect(test.Result, EqualTo(test.Expected), test.Name);
        }

        [Test]
        public void VxTeethTest_FDI_Adult_47()
        {
            // 47 with false is paired with "47".
            VxTeethTest test = new VxTeethTest("FDI_Adult_47", 47, false, "47");

            Expect(test.Result, EqualTo(test.Expected), test.Name);
        }

        /// <summary>
        /// 48 is the last adult code. The four quadrants together give 32 constructor-only adult
        /// cases.
        /// </summary>
        [Test]
        public void VxTeethTest_FDI_Adult_48()
        {
            VxTeethTest test = new VxTeethTest("FDI_Adult_48", 48, false, "48");

            Expect(test.Result, EqualTo(test.Expected), test.Name);
        }

        #endregion

        #endregion

        #region FDI_Child initialization tests

        #region Child 1st Quadrant

        /// <summary>
        /// Child cases pass the adult FDI number with the flag true and expect the primary code.
        /// FDI numbers the primary quadrants 5 to 8 instead of 1 to 4, so each expected code is the
        /// adult number plus 40.
        /// </summary>
        [Test]
        public void VxTeethTest_FDI_Child_51()
        {
            // Worked case: 11 + 40 = 51, so the integer 11 with true is paired with "51".
            VxTeethTest test = new VxTeethTest("FDI_Child_51", 11, true, "51");

            Expect(test.Result, EqualTo(test.Expected), test.Name);
        }

        [Test]
        public void VxTeethTest_FDI_Child_52()
        {
            // 12 + 40 = 52, so 12 with true is paired with "52".
            VxTeethTest test = new VxTeethTest("FDI_Child_52", 12, true, "52");

            Expect(test.Result, EqualTo(test.Expected), test.Name);
        }

        [Test]
        public void VxTeethTest_FDI_Child_53()
        {
            // 13 + 40 = 53, so 13 with true is paired with "53".
            VxTeethTest test = new VxTeethTest("FDI_Child_53", 13, true, "53");

            Expect(test.Result, EqualTo(test.Expected), test.Name);
        }

        [Test]
        public void VxTeethTest_FDI_Child_54()
        {
            // 14 + 40 = 54, so 14 with true is paired with "54".
            VxTeethTest test = new VxTeethTest("FDI_Child_54", 14, true, "54");

            Expect(test.Result, EqualTo(test.Expected), test.Name);
        }

        [Test]
        public void VxTeethTest_FDI_Child_55()
        {
            // Position 5 is the last primary tooth in an FDI quadrant, so 15 → "55" is the last
            // non-empty child case in quadrant 1.
            VxTeethTest test = new VxTeethTest("FDI_Child_55", 15, true, "55");

            Expect(test.Result, EqualTo(test.Expected), test.Name);
        }

        /// <summary>
        /// From position 6 on there is no primary tooth in FDI, so 16 with the flag true is
        /// expected to give an empty string instead of a code.
        /// </summary>
        [Test]
        public void VxTeethTest_FDI_Child_Adult16()
        {
            VxTeethTest test = new VxTeethTest("FDI_Child_56", 16, true, "");

            Expect(test.Result, EqualTo(test.Expected), test.Name);
        }

        [Test]
        public void VxTeethTest_FDI_Child_Adult17()
        {
            // 17 with true: position 7 has no primary tooth, so the expected string is empty.
            VxTeethTest test = new VxTeethTest("FDI_Child_57", 17, true, "");

            Expect(test.Result, EqualTo(test.Expected), test.Name);
        }

        [Test]
        public void VxTeethTest_FDI_Child_Adult18()
        {
            // 18 with true: position 8 has no primary tooth, so the expected string is empty.
            VxTeethTest test = new VxTeethTest("FDI_Child_58", 18, true, "");

            Expect(test.Result, EqualTo(test.Expected), test.Name);
        }

        #endregion

        #region Child 2nd Quadrant

        /// <summary>
        /// Quadrant 2 maps to primary quadrant 6: 21 + 40 = 61.
        /// </summary>
        [Test]
        public void VxTeethTest_FDI_Child_61()
        {
            VxTeethTest test = new VxTeethTest("FDI_Child_61", 21, true, "61");

            Expect(test.Result, EqualTo(test.Expected), test.Name);
        }

        [Test]
        public void VxTeethTest_FDI_Child_62()
        {
            // 22 + 40 = 62, so 22 with true is paired with "62".
            VxTeethTest test = new VxTeethTest("FDI_Child_62", 22, true, "62");

            Expect(test.Result, EqualTo(test.Expected), test.Name);
        }

        [Test]
        public void VxTeethTest_FDI_Child_63()
        {
            // 23 + 40 = 63.
            VxTeethTest test = new VxTeethTest("FDI_Child_63", 23, true, "63");

            Expect(test.Result, EqualTo(test.Expected), test.Name);
        }

        [Test]
        public void VxTeethTest_FDI_Child_64()
        {
            // 24 + 40 = 64.
            VxTeethTest test = new VxTeethTest("FDI_Child_64", 24, true, "64");

            Expect(test.Result, EqualTo(test.Expected), test.Name);
        }

        [Test]
        public void VxTeethTest_FDI_Child_65()
        {
            // 25 + 40 = 65, the last non-empty child code in this quadrant.
            VxTeethTest test = new VxTeethTest("FDI_Child_65", 25, true, "65");

            Expect(test.Result, EqualTo(test.Expected), test.Name);
        }

        /// <summary>
        /// 26 with true is position 6, which has no primary tooth, so the expectation is empty.
        /// </summary>
        [Test]
        public void VxTeethTest_FDI_Child_Adult26()
        {
            VxTeethTest test = new VxTeethTest("FDI_Child_66", 26, true, "");

            Expect(test.Result, EqualTo(test.Expected), test.Name);
        }

        [Test]
        public void VxTeethTest_FDI_Child_Adult27()
        {
            // 27 with true, position 7, expects an empty string.
            VxTeethTest test = new VxTeethTest("FDI_Child_67", 27, true, "");

            Expect(test.Result, EqualTo(test.Expected), test.Name);
        }

        [Test]
        public void VxTeethTest_FDI_Child_Adult28()
        {
            // 28 with true, position 8, expects an empty string.
            VxTeethTest test = new VxTeethTest("FDI_Child_68", 28, true, "");

            Expect(test.Result, EqualTo(test.Expected), test.Name);
        }

        #endregion

        #region Child 3rd Quadrant

        /// <summary>
        /// Quadrant 3 maps to primary quadrant 7: 31 + 40 = 71.
        /// </summary>
        [Test]
        public void VxTeethTest_FDI_Child_71()
        {
            VxTeethTest test = new VxTeethTest("FDI_Child_71", 31, true, "71");

            Expect(test.Result, EqualTo(test.Expected), test.Name);
        }

        [Test]
        public void VxTeethTest_FDI_Child_72()
        {
            // 32 + 40 = 72.
            VxTeethTest test = new VxTeethTest("FDI_Child_72", 32, true, "72");

            Expect(test.Result, EqualTo(test.Expected), test.Name);
        }

        [Test]
        public void VxTeethTest_FDI_Child_73()
        {
            // 33 + 40 = 73.
            VxTeethTest test = new VxTeethTest("FDI_Child_73", 33, true, "73");

            Expect(test.Result, EqualTo(test.Expected), test.Name);
        }

        [Test]
        public void VxTeethTest_FDI_Child_74()
        {
            // 34 + 40 = 74.
            VxTeethTest test = new VxTeethTest("FDI_Child_74", 34, true, "74");

            Expect(test.Result, EqualTo(test.Expected), test.Name);
        }

        [Test]
        public void VxTeethTest_FDI_Child_75()
        {
            // 35 + 40 = 75, the last primary position in quadrant 7.
            VxTeethTest test = new VxTeethTest("FDI_Child_75", 35, true, "75");

            Expect(test.Result, EqualTo(test.Expected), test.Name);
        }

        /// <summary>
        /// 36 with true falls past position 5, so the expected string is empty.
        /// </summary>
        [Test]
        public void VxTeethTest_FDI_Child_Adult_36()
        {
            VxTeethTest test = new VxTeethTest("FDI_Child_76", 36, true, "");

            Expect(test.Result, EqualTo(test.Expected), test.Name);
        }

        [Test]
        public void VxTeethTest_FDI_Child_Adult_37()
        {
            // 37 with true expects an empty string.
            VxTeethTest test = new VxTeethTest("FDI_Child_77", 37, true, "");

            Expect(test.Result, EqualTo(test.Expected), test.Name);
        }

        [Test]
        public void VxTeethTest_FDI_Child_Adult_38()
        {
            // 38 with true expects an empty string.
            VxTeethTest test = new VxTeethTest("FDI_Child_78", 38, true, "");

            Expect(test.Result, EqualTo(test.Expected), test.Name);
        }

        #endregion

        #region Child 4th Quadrant

        /// <summary>
        /// Quadrant 4 maps to primary quadrant 8: 41 + 40 = 81.
        /// </summary>
        [Test]
        public void VxTeethTest_FDI_Child_81()
        {
            VxTeethTest test = new VxTeethTest("FDI_Child_81", 41, true, "81");

            Expect(test.Result, EqualTo(test.Expected), test.Name);
        }

        [Test]
        public void VxTeethTest_FDI_Child_82()
        {
            // 42 + 40 = 82.
            VxTeethTest test = new VxTeethTest("FDI_Child_82", 42, true, "82");

            Expect(test.Result, EqualTo(test.Expected), test.Name);
        }

        [Test]
        public void VxTeethTest_FDI_Child_83()
        {
            // 43 + 40 = 83.
            VxTeethTest test = new VxTeethTest("FDI_Child_83", 43, true, "83");

            Expect(test.Result, EqualTo(test.Expected), test.Name);
        }

        [Test]
        public void VxTeethTest_FDI_Child_84()
        {
            // 44 + 40 = 84.
            VxTeethTest test = new VxTeethTest("FDI_Child_84", 44, true, "84");

            Expect(test.Result, EqualTo(test.Expected), test.Name);
        }

        [Test]
        public void VxTeethTest_FDI_Child_85()
        {
            // 45 + 40 = 85, the highest primary code tested.
            VxTeethTest test = new VxTeethTest("FDI_Child_85", 45, true, "85");

            Expect(test.Result, EqualTo(test.Expected), test.Name);
        }

        /// <summary>
        /// 46 with true has no primary counterpart, so the expected string is empty.
        /// </summary>
        [Test]
        public void VxTeethTest_FDI_Child_Adult_46()
        {
            VxTeethTest test = new VxTeethTest("FDI_Child_86", 46, true, "");

            Expect(test.Result, EqualTo(test.Expected), test.Name);
        }

        [Test]
        public void VxTeethTest_FDI_Child_Adult_47()
        {
            // 47 with true expects an empty string.
            VxTeethTest test = new VxTeethTest("FDI_Child_87", 47, true, "");

            Expect(test.Result, EqualTo(test.Expected), test.Name);
        }

        /// <summary>
        /// 48 with true is the last constructor-only case. Every test after it goes through the
        /// Teeth setter.
        /// </summary>
        [Test]
        public void VxTeethTest_FDI_Child_Adult_48()
        {
            VxTeethTest test = new VxTeethTest("FDI_Child_88", 48, true, "");

            Expect(test.Result, EqualTo(test.Expected), test.Name);
        }

        #endregion

        #endregion

        #region FDI set adult tests

        #region Adult 1st Quadrant

        /// <summary>
        /// Setter cases: each constructs with the integer 1 and then assigns Teeth, so the integer
        /// is the same across all 64 of them and only the assigned string tells them apart.
        /// </summary>
        [Test]
        public void VxTeethTest_FDI_Adult_11_set()
        {
            // The expected text and the string assigned to Teeth are both "11", so the check
            // expects Result to show the code that was assigned.
            VxTeethTest test = new VxTeethTest("FDI_Adult_11", 1, false, "11");
            // The assignment must come before Result is read. Moved below the Expect line, it
            // would leave the check on the state built from the integer 1.
            test.Teeth="11";

            Expect(test.Result, EqualTo(test.Expected), test.Name);
        }

        [Test]
        public void VxTeethTest_FDI_Adult_12_set()
        {
            VxTeethTest test = new VxTeethTest("FDI_Adult_11", 1, false, "12");
            // Assigning "12" with the child flag false expects "12".
            test.Teeth="12";

            Expect(test.Result, EqualTo(test.Expected), test.Name);
        }

        [Test]
        public void VxTeethTest_FDI_Adult_13_set()
        {
            VxTeethTest test = new VxTeethTest("FDI_Adult_13", 1, false, "13");
            // "13" is assigned and "13" is expected.
            test.Teeth="13";

            Expect(test.Result, EqualTo(test.Expected), test.Name);
        }

        [Test]
        public void VxTeethTest_FDI_Adult_14_set()
        {
            VxTeethTest test = new VxTeethTest("FDI_Adult_14", 1, false, "14");
            // "14" is assigned and "14" is expected.
            test.Teeth="14";

            Expect(test.Result, EqualTo(test.Expected), test.Name);
        }

        [Test]
        public void VxTeethTest_FDI_Adult_15_set()
        {
            VxTeethTest test = new VxTeethTest("FDI_Adult_15", 1, false, "15");
            // "15" is assigned and "15" is expected.
            test.Teeth="15";

            Expect(test.Result, EqualTo(test.Expected), test.Name);
        }

        [Test]
        public void VxTeethTest_FDI_Adult_16_set()
        {
            VxTeethTest test = new VxTeethTest("FDI_Adult_16", 1, false, "16");
            // For adults, positions 6 to 8 still expect a code, here "16".
            test.Teeth="16";

            Expect(test.Result, EqualTo(test.Expected), test.Name);
        }

        [Test]
        public void VxTeethTest_FDI_Adult_17_set()
        {
            VxTeethTest test = new VxTeethTest("FDI_Adult_17", 1, false, "17");
            // "17" is assigned and "17" is expected.
            test.Teeth="17";

            Expect(test.Result, EqualTo(test.Expected), test.Name);
        }

        [Test]
        public void VxTeethTest_FDI_Adult_18_set()
        {
            VxTeethTest test = new VxTeethTest("FDI_Adult_18", 1, false, "18");
            // "18" ends the quadrant 1 setter cases.
            test.Teeth="18";

            Expect(test.Result, EqualTo(test.Expected), test.Name);
        }

        #endregion

        #region Adult 2nd Quadrant

        /// <summary>
        /// Quadrant 2 setter cases: each assigned string is also the expected one, starting with
        /// "21".
        /// </summary>
        [Test]
        public void VxTeethTest_FDI_Adult_21_set()
        {
            VxTeethTest test = new VxTeethTest("FDI_Adult_21", 1, false, "21");
            test.Teeth="21";

            Expect(test.Result, EqualTo(test.Expected), test.Name);
        }

        [Test]
        public void VxTeethTest_FDI_Adult_22_set()
        {
            VxTeethTest test = new VxTeethTest("FDI_Adult_22", 1, false, "22");
            // "22" is assigned and "22" is expected.
            test.Teeth="22";

            Expect(test.Result, EqualTo(test.Expected), test.Name);
        }

        [Test]
        public void VxTeethTest_FDI_Adult_23_set()
        {
            VxTeethTest test = new VxTeethTest("FDI_Adult_23", 1, false, "23");
            // "23" is assigned and "23" is expected.
            test.Teeth="23";

            Expect(test.Result, EqualTo(test.Expected), test.Name);
        }

        [Test]
        public void VxTeethTest_FDI_Adult_24_set()
        {
            VxTeethTest test = new VxTeethTest("FDI_Adult_24", 1, false, "24");
            // "24" is assigned and "24" is expected.
            test.Teeth="24";

            Expect(test.Result, EqualTo(test.Expected), test.Name);
        }

        [Test]
        public void VxTeethTest_FDI_Adult_25_set()
        {
            VxTeethTest test = new VxTeethTest("FDI_Adult_25", 1, false, "25");
            // "25" is assigned and "25" is expected.
            test.Teeth="25";

            Expect(test.Result, EqualTo(test.Expected), test.Name);
        }

        [Test]
        public void VxTeethTest_FDI_Adult_26_set()
        {
            VxTeethTest test = new VxTeethTest("FDI_Adult_26", 1, false, "26");
            // "26" is assigned and "26" is expected.
            test.Teeth="26";

            Expect(test.Result, EqualTo(test.Expected), test.Name);
        }

        [Test]
        public void VxTeethTest_FDI_Adult_27_set()
        {
            VxTeethTest test = new VxTeethTest("FDI_Adult_27", 1, false, "27");
            // "27" is assigned and "27" is expected.
            test.Teeth="27";

            Expect(test.Result, EqualTo(test.Expected), test.Name);
        }

        [Test]
        public void VxTeethTest_FDI_Adult_28_set()
        {
            VxTeethTest test = new VxTeethTest("FDI_Adult_28", 1, false, "28");
            // "28" ends quadrant 2.
            test.Teeth="28";

            Expect(test.Result, EqualTo(test.Expected), test.Name);
        }

        #endregion

        #region Adult 3rd Quadrant

        /// <summary>
        /// Quadrant 3 setter cases start at "31", which is both the assigned and the expected
        /// string.
        /// </summary>
        [Test]
        public void VxTeethTest_FDI_Adult_31_set()
        {
            VxTeethTest test = new VxTeethTest("FDI_Adult_24", 1, false, "31");
            test.Teeth="31";

            Expect(test.Result, EqualTo(test.Expected), test.Name);
        }

        [Test]
        public void VxTeethTest_FDI_Adult_32_set()
        {
            VxTeethTest test = new VxTeethTest("FDI_Adult_23", 1, false, "32");
            // "32" is assigned and "32" is expected.
            test.Teeth="32";

            Expect(test.Result, EqualTo(test.Expected), test.Name);
        }

        [Test]
        public void VxTeethTest_FDI_Adult_33_set()
        {
            VxTeethTest test = new VxTeethTest("FDI_Adult_22", 1, false, "33");
            // "33" is assigned and "33" is expected.
            test.Teeth="33";

            Expect(test.Result, EqualTo(test.Expected), test.Name);
        }

        [Test]
        public void VxTeethTest_FDI_Adult_34_set()
        {
            VxTeethTest test = new VxTeethTest("FDI_Adult_21", 1, false, "34");
            // "34" is assigned and "34" is expected.
            test.Teeth="34";

            Expect(test.Result, EqualTo(test.Expected), test.Name);
        }

        [Test]
        public void VxTeethTest_FDI_Adult_35_set()
        {
            VxTeethTest test = new VxTeethTest("FDI_Adult_20", 1, false, "35");
            // "35" is assigned and "35" is expected.
            test.Teeth="35";

            Expect(test.Result, EqualTo(test.Expected), test.Name);
        }

        [Test]
        public void VxTeethTest_FDI_Adult_36_set()
        {
            VxTeethTest test = new VxTeethTest("FDI_Adult_19", 1, false, "36");
            // "36" is assigned and "36" is expected.
            test.Teeth="36";

            Expect(test.Result, EqualTo(test.Expected), test.Name);
        }

        [Test]
        public void VxTeethTest_FDI_Adult_37_set()
        {
            VxTeethTest test = new VxTeethTest("FDI_Adult_18", 1, false, "37");
            // "37" is assigned and "37" is expected.
            test.Teeth="37";

            Expect(test.Result, EqualTo(test.Expected), test.Name);
        }

        [Test]
        public void VxTeethTest_FDI_Adult_38_set()
        {
            VxTeethTest test = new VxTeethTest("FDI_Adult_17", 1, false, "38");
            // "38" ends quadrant 3.
            test.Teeth="38";

            Expect(test.Result, EqualTo(test.Expected), test.Name);
        }

        #endregion

        #region Adult 4th Quadrant

        /// <summary>
        /// Quadrant 4 setter cases start at "41".
        /// </summary>
        [Test]
        public void VxTeethTest_FDI_Adult_41_set()
        {
            VxTeethTest test = new VxTeethTest("FDI_Adult_41", 1, false, "41");
            test.Teeth="41";

            Expect(test.Result, EqualTo(test.Expected), test.Name);
        }

        [Test]
        public void VxTeethTest_FDI_Adult_42_set()
        {
            VxTeethTest test = new VxTeethTest("FDI_Adult_42", 1, false, "42");
            // "42" is assigned and "42" is expected.
            test.Teeth="42";

            Expect(test.Result, EqualTo(test.Expected), test.Name);
        }

        [Test]
        public void VxTeethTest_FDI_Adult_43_set()
        {
            VxTeethTest test = new VxTeethTest("FDI_Adult_43", 1, false, "43");
            // "43" is assigned and "43" is expected.
            test.Teeth="43";

            Expect(test.Result, EqualTo(test.Expected), test.Name);
        }

        [Test]
        public void VxTeethTest_FDI_Adult_44_set()
        {
            VxTeethTest test = new VxTeethTest("FDI_Adult_44", 1, false, "44");
            // "44" is assigned and "44" is expected.
            test.Teeth="44";

            Expect(test.Result, EqualTo(test.Expected), test.Name);
        }

        [Test]
        public void VxTeethTest_FDI_Adult_45_set()
        {
            VxTeethTest test = new VxTeethTest("FDI_Adult_45", 1, false, "45");
            // "45" is assigned and "45" is expected.
            test.Teeth="45";

            Expect(test.Result, EqualTo(test.Expected), test.Name);
        }

        [Test]
        public void VxTeethTest_FDI_Adult_46_set()
        {
            VxTeethTest test = new VxTeethTest("FDI_Adult_46", 1, false, "46");
            // "46" is assigned and "46" is expected.
            test.Teeth="46";

            Expect(test.Result, EqualTo(test.Expected), test.Name);
        }

        [Test]
        public void VxTeethTest_FDI_Adult_47_set()
        {
            VxTeethTest test = new VxTeethTest("FDI_Adult_47", 1, false, "47");
            // "47" is assigned and "47" is expected.
            test.Teeth="47";

            Expect(test.Result, EqualTo(test.Expected), test.Name);
        }

        [Test]
        public void VxTeethTest_FDI_Adult_48_set()
        {
            VxTeethTest test = new VxTeethTest("FDI_Adult_48", 1, false, "48");
            // "48" ends the 32 adult setter cases.
            test.Teeth="48";

            Expect(test.Result, EqualTo(test.Expected), test.Name);
        }

        #endregion

        #endregion

        #region FDI Set Child tests


        #region Child 1st Quadrant

        /// <summary>
        /// Child setter cases assign the primary code itself, "51", with the flag true, not the
        /// adult number that the constructor cases used, and expect that same string back.
        /// </summary>
        [Test]
        public void VxTeethTest_FDI_Child_51_set()
        {
            VxTeethTest test = new VxTeethTest("FDI_Child_51", 1, true, "51");
            test.Teeth="51";

            Expect(test.Result, EqualTo(test.Expected), test.Name);
        }

        [Test]
        public void VxTeethTest_FDI_Child_52_set()
        {
            VxTeethTest test = new VxTeethTest("FDI_Child_52", 1, true, "52");
            // "52" is assigned with the flag true and "52" is expected.
            test.Teeth="52";

            Expect(test.Result, EqualTo(test.Expected), test.Name);
        }

        [Test]
        public void VxTeethTest_FDI_Child_53_set()
        {
            VxTeethTest test = new VxTeethTest("FDI_Child_53", 1, true, "53");
            // "53" is assigned and "53" is expected.
            test.Teeth="53";

            Expect(test.Result, EqualTo(test.Expected), test.Name);
        }

        [Test]
        public void VxTeethTest_FDI_Child_54_set()
        {
            VxTeethTest test = new VxTeethTest("FDI_Child_54", 1, true, "54");
            // "54" is assigned and "54" is expected.
            test.Teeth="54";

            Expect(test.Result, EqualTo(test.Expected), test.Name);
        }

        [Test]
        public void VxTeethTest_FDI_Child_55_set()
        {
            VxTeethTest test = new VxTeethTest("FDI_Child_55", 1, true, "55");
            // "55" is the last primary code of quadrant 5.
            test.Teeth="55";

            Expect(test.Result, EqualTo(test.Expected), test.Name);
        }

        /// <summary>
        /// For positions 6 to 8, an empty string is assigned and an empty Result is expected with
        /// the child flag on.
        /// </summary>
        [Test]
        public void VxTeethTest_FDI_Child_Adult16_set()
        {
            VxTeethTest test = new VxTeethTest("FDI_Child_56", 1, true, "");
            test.Teeth="";

            Expect(test.Result, EqualTo(test.Expected), test.Name);
        }

        [Test]
        public void VxTeethTest_FDI_Child_Adult17_set()
        {
            VxTeethTest test = new VxTeethTest("FDI_Child_57", 1, true, "");
            // Position 7 in quadrant 5: empty assigned, empty expected.
            test.Teeth="";

            Expect(test.Result, EqualTo(test.Expected), test.Name);
        }

        [Test]
        public void VxTeethTest_FDI_Child_Adult18_set()
        {
            VxTeethTest test = new VxTeethTest("FDI_Child_58", 1, true, "");
            // Position 8 in quadrant 5: empty assigned, empty expected.
            test.Teeth="";

            Expect(test.Result, EqualTo(test.Expected), test.Name);
        }

        #endregion

        #region Child 2nd Quadrant

        /// <summary>
        /// Quadrant 6 setter cases: "61" is assigned and expected.
        /// </summary>
        [Test]
        public void VxTeethTest_FDI_Child_61_set()
        {
            VxTeethTest test = new VxTeethTest("FDI_Child_61", 1, true, "61");
            test.Teeth="61";

            Expect(test.Result, EqualTo(test.Expected), test.Name);
        }

        [Test]
        public void VxTeethTest_FDI_Child_62_set()
        {
            VxTeethTest test = new VxTeethTest("FDI_Child_62", 1, true, "62");
            // "62" is assigned and "62" is expected.
            test.Teeth="62";

            Expect(test.Result, EqualTo(test.Expected), test.Name);
        }

        [Test]
        public void VxTeethTest_FDI_Child_63_set()
        {
            VxTeethTest test = new VxTeethTest("FDI_Child_63", 1, true, "63");
            // "63" is assigned and "63" is expected.
            test.Teeth="63";

            Expect(test.Result, EqualTo(test.Expected), test.Name);
        }

        [Test]
        public void VxTeethTest_FDI_Child_64_set()
        {
            VxTeethTest test = new VxTeethTest("FDI_Child_64", 1, true, "64");
            // "64" is assigned and "64" is expected.
            test.Teeth="64";

            Expect(test.Result, EqualTo(test.Expected), test.Name);
        }

        [Test]
        public void VxTeethTest_FDI_Child_65_set()
        {
            VxTeethTest test = new VxTeethTest("FDI_Child_65", 1, true, "65");
            // "65" ends the non-empty codes of quadrant 6.
            test.Teeth="65";

            Expect(test.Result, EqualTo(test.Expected), test.Name);
        }

        /// <summary>
        /// Quadrant 6 position 6: an empty assignment is expected to give an empty Result.
        /// </summary>
        [Test]
        public void VxTeethTest_FDI_Child_Adult26_set()
        {
            VxTeethTest test = new VxTeethTest("FDI_Child_66", 1, true, "");
            test.Teeth="";

            Expect(test.Result, EqualTo(test.Expected), test.Name);
        }

        [Test]
        public void VxTeethTest_FDI_Child_Adult27_set()
        {
            VxTeethTest test = new VxTeethTest("FDI_Child_67", 1, true, "");
            // Position 7: empty in, empty expected.
            test.Teeth="";

            Expect(test.Result, EqualTo(test.Expected), test.Name);
        }

        [Test]
        public void VxTeethTest_FDI_Child_Adult28_set()
        {
            VxTeethTest test = new VxTeethTest("FDI_Child_68", 1, true, "");
            // Position 8: empty in, empty expected.
            test.Teeth="";

            Expect(test.Result, EqualTo(test.Expected), test.Name);
        }

        #endregion


        #region Child 3rd Quadrant

        /// <summary>
        /// Quadrant 7 setter cases: "71" is assigned and expected.
        /// </summary>
        [Test]
        public void VxTeethTest_FDI_Child_71_set()
        {
            VxTeethTest test = new VxTeethTest("FDI_Child_71", 1, true, "71");
            test.Teeth="71";

            Expect(test.Result, EqualTo(test.Expected), test.Name);
        }

        [Test]
        public void VxTeethTest_FDI_Child_72_set()
        {
            VxTeethTest test = new VxTeethTest("FDI_Child_72", 1, true, "72");
            // "72" is assigned and "72" is expected.
            test.Teeth="72";

            Expect(test.Result, EqualTo(test.Expected), test.Name);
        }

        [Test]
        public void VxTeethTest_FDI_Child_73_set()
        {
            VxTeethTest test = new VxTeethTest("FDI_Child_73", 1, true, "73");
            // "73" is assigned and "73" is expected.
            test.Teeth="73";

            Expect(test.Result, EqualTo(test.Expected), test.Name);
        }

        [Test]
        public void VxTeethTest_FDI_Child_74_set()
        {
            VxTeethTest test = new VxTeethTest("FDI_Child_74", 1, true, "74");
            // "74" is assigned and "74" is expected.
            test.Teeth="74";

            Expect(test.Result, EqualTo(test.Expected), test.Name);
        }

        [Test]
        public void VxTeethTest_FDI_Child_75_set()
        {
            VxTeethTest test = new VxTeethTest("FDI_Child_75", 1, true, "75");
            // "75" ends the non-empty codes of quadrant 7.
            test.Teeth="75";

            Expect(test.Result, EqualTo(test.Expected), test.Name);
        }

        /// <summary>
        /// Quadrant 7 positions 6 to 8 repeat the empty-string case.
        /// </summary>
        [Test]
        public void VxTeethTest_FDI_Child_Adult36_set()
        {
            VxTeethTest test = new VxTeethTest("FDI_Child_76", 1, true, "");
            test.Teeth="";

            Expect(test.Result, EqualTo(test.Expected), test.Name);
        }

        [Test]
        public void VxTeethTest_FDI_Child_Adult37_set()
        {
            VxTeethTest test = new VxTeethTest("FDI_Child_77", 1, true, "");
            // Position 7: empty in, empty expected.
            test.Teeth="";

            Expect(test.Result, EqualTo(test.Expected), test.Name);
        }

        [Test]
        public void VxTeethTest_FDI_Child_Adult38_set()
        {
            VxTeethTest test = new VxTeethTest("FDI_Child_78", 1, true, "");
            // Position 8: empty in, empty expected.
            test.Teeth="";

            Expect(test.Result, EqualTo(test.Expected), test.Name);
        }

        #endregion

        #region Child 4th Quadrant

        /// <summary>
        /// Quadrant 8 setter cases: "81" is assigned and expected.
        /// </summary>
        [Test]
        public void VxTeethTest_FDI_Child_81_set()
        {
            VxTeethTest test = new VxTeethTest("FDI_Child_81", 1, true, "81");
            test.Teeth="81";

            Expect(test.Result, EqualTo(test.Expected), test.Name);
        }

        [Test]
        public void VxTeethTest_FDI_Child_82_set()
        {
            VxTeethTest test = new VxTeethTest("FDI_Child_82", 1, true, "82");
            // "82" is assigned and "82" is expected.
            test.Teeth="82";

            Expect(test.Result, EqualTo(test.Expected), test.Name);
        }

        [Test]
        public void VxTeethTest_FDI_Child_83_set()
        {
            VxTeethTest test = new VxTeethTest("FDI_Child_83", 1, true, "83");
            // "83" is assigned and "83" is expected.
            test.Teeth="83";

            Expect(test.Result, EqualTo(test.Expected), test.Name);
        }

        [Test]
        public void VxTeethTest_FDI_Child_84_set()
        {
            VxTeethTest test = new VxTeethTest("FDI_Child_84", 1, true, "84");
            // "84" is assigned and "84" is expected.
            test.Teeth="84";

            Expect(test.Result, EqualTo(test.Expected), test.Name);
        }

        [Test]
        public void VxTeethTest_FDI_Child_85_set()
        {
            VxTeethTest test = new VxTeethTest("FDI_Child_85", 1, true, "85");
            // "85" is the highest primary code assigned through the setter.
            test.Teeth="85";

            Expect(test.Result, EqualTo(test.Expected), test.Name);
        }

        /// <summary>
        /// Quadrant 8 positions 6 to 8 repeat the empty-string case.
        /// </summary>
        [Test]
        public void VxTeethTest_FDI_Child_Adult46_set()
        {
            VxTeethTest test = new VxTeethTest("FDI_Child_86", 1, true, "");
            test.Teeth="";

            Expect(test.Result, EqualTo(test.Expected), test.Name);
        }

        [Test]
        public void VxTeethTest_FDI_Child_Adult47_set()
        {
            VxTeethTest test = new VxTeethTest("FDI_Child_87", 1, true, "");
            // Position 7: empty in, empty expected.
            test.Teeth="";

            Expect(test.Result, EqualTo(test.Expected), test.Name);
        }

        [Test]
        public void VxTeethTest_FDI_Child_Adult48_set()
        {
            // The last case assigns an empty string and expects an empty one, like the other
            // eleven empty child setter cases across quadrants 5 to 8.
            VxTeethTest test = new VxTeethTest("FDI_Child_88", 1, true, "");
            test.Teeth="";

            Expect(test.Result, EqualTo(test.Expected), test.Name);
        }

        #endregion

        #endregion
    }
}
