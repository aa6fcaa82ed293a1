/*
 * Checks, through NUnit, how VxTeethTest turns two-digit tooth codes and tooth strings into
 * US-style labels while the shared static DisplayUSToothNumbering flag is forced on. A one-time
 * setup saves that flag and sets it true, and a one-time teardown puts the saved value back. Each
 * test in between builds one VxTeethTest from a case name, a numeric code, a child flag and an
 * expected label, then asserts that its Result matches its Expected, with the name as the failure
 * message. The first half feeds numeric codes directly; the second half builds every case with
 * code 1 and then assigns the label to Teeth before checking.
 */
using System;

using NUnit.Framework;

namespace AlvaDor
{
    /// <summary>
    /// Every test here depends on the static numbering flag being true, so the fixture-level setup
    /// and teardown below bracket all of them; the tests hold no state between runs other than that
    /// flag.
    /// </summary>
    [TestFixture]
    public class VxTeethTests_USA : AssertionHelper
    {
        /*****************************************************************************
        Public Variables
        *****************************************************************************/
        public Boolean SavedToothNumbering;
        /*****************************************************************************
        Public Methods
        *****************************************************************************/ 
        [TestFixtureSetUp]
        public void Init()
        {
            // The current value must be read before the next line overwrites it; reversing the two
            // lines would save true and the teardown would then leave the flag set for every
            // fixture run afterwards.
            SavedToothNumbering = VxTeethTest.DisplayUSToothNumbering;
            // All expected strings in this class, numbers 1 to 32 and letters A to T, are written
            // for US numbering, so the flag is switched on once for the whole fixture rather than
            // in each test.
            VxTeethTest.DisplayUSToothNumbering = true;
        }

        /// <summary>
        /// Runs once after all tests in the fixture have run, whether they passed or failed; the
        /// flag is static and shared, so restoring it keeps this fixture's setting from reaching
        /// fixtures run later.
        /// </summary>
        [TestFixtureTearDown]
        public void Dispose()
        {
            // Writes back whatever Init captured; if Init never ran, SavedToothNumbering still
            // holds its default of false and that is what gets written.
            VxTeethTest.DisplayUSToothNumbering = SavedToothNumbering;
        }

        // ***** USA_Adult Teeth Number Tests *****
        [Test]      public void VxTeethTest_USA_Adult_1() { VxTeethTest x = new VxTeethTest("USA_Adult_01", 18, false, "1"); Assert.AreEqual(x.Result, x.Expected, x.Name); }
        /// <summary>
        /// Adult upper-right codes run 18 down to 11 and are expected to give US numbers 1 up to 8,
        /// that is US = 9 minus the second digit; here 17 gives 9 - 7 = 2.
        /// </summary>
        [Test]      public void VxTeethTest_USA_Adult_2() { VxTeethTest x = new VxTeethTest("USA_Adult_02", 17, false, "2"); Assert.AreEqual(x.Result, x.Expected, x.Name); }
        [Test]      public void VxTeethTest_USA_Adult_3() { VxTeethTest x = new VxTeethTest("USA_Adult_03", 16, false, "3"); Assert.AreEqual(x.Result, x.Expected, x.Name); }
        [Test]      public void VxTeethTest_USA_Adult_4() { VxTeethTest x = new VxTeethTest("USA_Adult_04", 15, false, "4"); Assert.AreEqual(x.Result, x.Expected, x.Name); }
        [Test]      public void VxTeethTest_USA_Adult_5() { VxTeethTest x = new VxTeethTest("USA_Adult_05", 14, false, "5"); Assert.AreEqual(x.Result, x.Expected, x.Name); }
        [Test]      public void VxTeethTest_USA_Adult_6() { VxTeethTest x = new VxTeethTest("USA_Adult_06", 13, false, "6"); Assert.AreEqual(x.Result, x.Expected, x.Name); }
        [Test]      public void VxTeethTest_USA_Adult_7() { VxTeethTest x = new VxTeethTest("USA_Adult_07", 12, false, "7"); Assert.AreEqual(x.Result, x.Expected, x.Name); }
        [Test]      public void VxTeethTest_USA_Adult_8() { VxTeethTest x = new VxTeethTest("USA_Adult_08", 11, false, "8"); Assert.AreEqual(x.Result, x.Expected, x.Name); }
        /// <summary>
        /// Upper-left codes 21 to 28 continue the count as 8 plus the second digit, so 21 gives 9
        /// and 28 gives 16, carrying on from where the upper-right quadrant stopped at 8.
        /// </summary>
        [Test]      public void VxTeethTest_USA_Adult_9() { VxTeethTest x = new VxTeethTest("USA_Adult_09", 21, false, "9"); Assert.AreEqual(x.Result, x.Expected, x.Name); }
        [Test]      public void VxTeethTest_USA_Adult_10() { VxTeethTest x = new VxTeethTest("USA_Adult_10", 22, false, "10"); Assert.AreEqual(x.Result, x.Expected, x.Name); }
        [Test]      public void VxTeethTest_USA_Adult_11() { VxTeethTest x = new VxTeethTest("USA_Adult_11", 23, false, "11"); Assert.AreEqual(x.Result, x.Expected, x.Name); }
        [Test]      public void VxTeethTest_USA_Adult_12() { VxTeethTest x = new VxTeethTest("USA_Adult_12", 24, false, "12"); Assert.AreEqual(x.Result, x.Expected, x.Name); }
        [Test]      public void VxTeethTest_USA_Adult_13() { VxTeethTest x = new VxTeethTest("USA_Adult_13", 25, false, "13"); Assert.AreEqual(x.Result, x.Expected, x.Name); }
        [Test]      public void VxTeethTest_USA_Adult_14() { VxTeethTest x = new VxTeethTest("USA_Adult_14", 26, false, "14"); Assert.AreEqual(x.Result, x.Expected, x.Name); }
        [Test]      public void VxTeethTest_USA_Adult_15() { VxTeethTest x = new VxTeethTest("USA_Adult_15", 27, false, "15"); Assert.AreEqual(x.Result, x.Expected, x.Name); }
        [Test]      public void VxTeethTest_USA_Adult_16() { VxTeethTest x = new VxTeethTest("USA_Adult_16", 28, false, "16"); Assert.AreEqual(x.Result, x.Expected, x.Name); }
        // ***** Adult Mandibular Teeth *****
        [Test]      public void VxTeethTest_USA_Adult_17() { VxTeethTest x = new VxTeethTest("USA_Adult_17", 38, false, "17"); Assert.AreEqual(x.Result, x.Expected, x.Name); }
        /// <summary>
        /// Lower codes starting with 3 count back from the far end: US = 25 minus the second digit,
        /// so 38 gives 17, 37 gives 18 and 31 gives 24.
        /// </summary>
        [Test]      public void VxTeethTest_USA_Adult_18() { VxTeethTest x = new VxTeethTest("USA_Adult_18", 37, false, "18"); Assert.AreEqual(x.Result, x.Expected, x.Name); }
        [Test]      public void VxTeethTest_USA_Adult_19() { VxTeethTest x = new VxTeethTest("USA_Adult_19", 36, false, "19"); Assert.AreEqual(x.Result, x.Expected, x.Name); }
        [Test]      public void VxTeethTest_USA_Adult_20() { VxTeethTest x = new VxTeethTest("USA_Adult_20", 35, false, "20"); Assert.AreEqual(x.Result, x.Expected, x.Name); }
        [Test]      public void VxTeethTest_USA_Adult_21() { VxTeethTest x = new VxTeethTest("USA_Adult_21", 34, false, "21"); Assert.AreEqual(x.Result, x.Expected, x.Name); }
        [Test]      public void VxTeethTest_USA_Adult_22() { VxTeethTest x = new VxTeethTest("USA_Adult_22", 33, false, "22"); Assert.AreEqual(x.Result, x.Expected, x.Name); }
        [Test]      public void VxTeethTest_USA_Adult_23() { VxTeethTest x = new VxTeethTest("USA_Adult_23", 32, false, "23"); Assert.AreEqual(x.Result, x.Expected, x.Name); }
        [Test]      public void VxTeethTest_USA_Adult_24() { VxTeethTest x = new VxTeethTest("USA_Adult_24", 31, false, "24"); Assert.AreEqual(x.Result, x.Expected, x.Name); }
        /// <summary>
        /// Codes starting with 4 finish the sequence as 24 plus the second digit, so 41 gives 25
        /// and 48 gives 32; with these four rules each of the 32 adult codes maps to one distinct
        /// number.
        /// </summary>
        [Test]      public void VxTeethTest_USA_Adult_25() { VxTeethTest x = new VxTeethTest("USA_Adult_25", 41, false, "25"); Assert.AreEqual(x.Result, x.Expected, x.Name); }
        [Test]      public void VxTeethTest_USA_Adult_26() { VxTeethTest x = new VxTeethTest("USA_Adult_27", 42, false, "26"); Assert.AreEqual(x.Result, x.Expected, x.Name); }
        [Test]      public void VxTeethTest_USA_Adult_27() { VxTeethTest x = new VxTeethTest("USA_Adult_27", 43, false, "27"); Assert.AreEqual(x.Result, x.Expected, x.Name); }
        [Test]      public void VxTeethTest_USA_Adult_28() { VxTeethTest x = new VxTeethTest("USA_Adult_28", 44, false, "28"); Assert.AreEqual(x.Result, x.Expected, x.Name); }
        [Test]      public void VxTeethTest_USA_Adult_29() { VxTeethTest x = new VxTeethTest("USA_Adult_29", 45, false, "29"); Assert.AreEqual(x.Result, x.Expected, x.Name); }
        [Test]      public void VxTeethTest_USA_Adult_30() { VxTeethTest x = new VxTeethTest("USA_Adult_30", 46, false, "30"); Assert.AreEqual(x.Result, x.Expected, x.Name); }
        [Test]      public void VxTeethTest_USA_Adult_31() { VxTeethTest x = new VxTeethTest("USA_Adult_31", 47, false, "31"); Assert.AreEqual(x.Result, x.Expected, x.Name); }
        /// <summary>
        /// The last adult case; 48 is the highest code passed in this class and 32 the highest
        /// number expected.
        /// </summary>
        [Test]      public void VxTeethTest_USA_Adult_32() { VxTeethTest x = new VxTeethTest("USA_Adult_32", 48, false, "32"); Assert.AreEqual(x.Result, x.Expected, x.Name); }

        // **** USA_Child Teeth Number Tests *****
        // Child Teeth - Adult Maxillary Teeth 
        [Test] public void VxTeethTest_USA_Child_Adult_1() { VxTeethTest x = new VxTeethTest("USA_Child_58", 18, true, ""); Assert.AreEqual(x.Result, x.Expected, x.Name); }
        /// <summary>
        /// With the child flag true, codes whose second digit is 6, 7 or 8 are expected to yield an
        /// empty string, so 17 here must produce no label at all.
        /// </summary>
        [Test] public void VxTeethTest_USA_Child_Adult_2() { VxTeethTest x = new VxTeethTest("USA_Child_57", 17, true, ""); Assert.AreEqual(x.Result, x.Expected, x.Name); }
        [Test] public void VxTeethTest_USA_Child_Adult_3() { VxTeethTest x = new VxTeethTest("USA_Child_56", 16, true, ""); Assert.AreEqual(x.Result, x.Expected, x.Name); }

        // Child Teeth - Maxillary Primary Teeth  
        [Test]    public void VxTeethTest_USA_Child_A()     { VxTeethTest x = new VxTeethTest("USA_Child_55", 15, true, "A"); Assert.AreEqual(x.Result, x.Expected, x.Name); }
        /// <summary>
        /// Child cases pass the same adult-style codes as the adult tests; only the true flag
        /// differs, and positions 1 to 5 are expected to become letters, here 14 giving B.
        /// </summary>
        [Test]    public void VxTeethTest_USA_Child_B()     { VxTeethTest x = new VxTeethTest("USA_Child_54", 14, true, "B"); Assert.AreEqual(x.Result, x.Expected, x.Name); }
        [Test]    public void VxTeethTest_USA_Child_C()     { VxTeethTest x = new VxTeethTest("USA_Child_53", 13, true, "C"); Assert.AreEqual(x.Result, x.Expected, x.Name); }
        [Test]    public void VxTeethTest_USA_Child_D()     { VxTeethTest x = new VxTeethTest("USA_Child_52", 12, true, "D"); Assert.AreEqual(x.Result, x.Expected, x.Name); }
        [Test]    public void VxTeethTest_USA_Child_E()     { VxTeethTest x = new VxTeethTest("USA_Child_51", 11, true, "E"); Assert.AreEqual(x.Result, x.Expected, x.Name); }
        /// <summary>
        /// Upper-left child codes map to letters F to J as the sixth letter onward plus the second
        /// digit minus one: 21 gives F, 25 gives J.
        /// </summary>
        [Test]    public void VxTeethTest_USA_Child_F()     { VxTeethTest x = new VxTeethTest("USA_Child_61", 21, true, "F"); Assert.AreEqual(x.Result, x.Expected, x.Name); }
        [Test]    public void VxTeethTest_USA_Child_G()     { VxTeethTest x = new VxTeethTest("USA_Child_62", 22, true, "G"); Assert.AreEqual(x.Result, x.Expected, x.Name); }
        [Test]    public void VxTeethTest_USA_Child_H()     { VxTeethTest x = new VxTeethTest("USA_Child_63", 23, true, "H"); Assert.AreEqual(x.Result, x.Expected, x.Name); }
        [Test]    public void VxTeethTest_USA_Child_I()     { VxTeethTest x = new VxTeethTest("USA_Child_64", 24, true, "I"); Assert.AreEqual(x.Result, x.Expected, x.Name); }
        [Test]    public void VxTeethTest_USA_Child_J()     { VxTeethTest x = new VxTeethTest("USA_Child_65", 25, true, "J"); Assert.AreEqual(x.Result, x.Expected, x.Name); }

        // Child Teeth - Adult Maxillary Teeth
        [Test] public void VxTeethTest_USA_Child_Adult_14() { VxTeethTest x = new VxTeethTest("USA_Child_66", 26, true, ""); Assert.AreEqual(x.Result, x.Expected, x.Name); }
        /// <summary>
        /// Same empty-string expectation as the first three child cases, now for codes 27 in the
        /// upper-left quadrant; positions 6 to 8 never get a letter in child mode.
        /// </summary>
        [Test] public void VxTeethTest_USA_Child_Adult_15() { VxTeethTest x = new VxTeethTest("USA_Child_67", 27, true, ""); Assert.AreEqual(x.Result, x.Expected, x.Name); }
        [Test] public void VxTeethTest_USA_Child_Adult_16() { VxTeethTest x = new VxTeethTest("USA_Child_68", 28, true, ""); Assert.AreEqual(x.Result, x.Expected, x.Name); }

        // Child Teeth - Mandibular Adult Teeth
        [Test] public void VxTeethTest_USA_Child_Adult_17() { VxTeethTest x = new VxTeethTest("USA_Child_78", 38, true, ""); Assert.AreEqual(x.Result, x.Expected, x.Name); }
        /// <summary>
        /// Lower-left positions 6 to 8 with the child flag set also expect an empty label; 37 here
        /// must not produce a number or a letter.
        /// </summary>
        [Test] public void VxTeethTest_USA_Child_Adult_18() { VxTeethTest x = new VxTeethTest("USA_Child_77", 37, true, ""); Assert.AreEqual(x.Result, x.Expected, x.Name); }
        [Test] public void VxTeethTest_USA_Child_Adult_19() { VxTeethTest x = new VxTeethTest("USA_Child_76", 36, true, ""); Assert.AreEqual(x.Result, x.Expected, x.Name); }

        // Child Teeth - Mandibular Primary Teeth 
        [Test]    public void VxTeethTest_USA_Child_K()     { VxTeethTest x = new VxTeethTest("USA_Child_75", 35, true, "K"); Assert.AreEqual(x.Result, x.Expected, x.Name); }
        /// <summary>
        /// Lower-left primary positions count letters backwards from the second digit: 35 gives K,
        /// 34 gives L, down to 31 giving O, which is letter 16 minus the second digit.
        /// </summary>
        [Test]    public void VxTeethTest_USA_Child_L()     { VxTeethTest x = new VxTeethTest("USA_Child_74", 34, true, "L"); Assert.AreEqual(x.Result, x.Expected, x.Name); }
        [Test]    public void VxTeethTest_USA_Child_M()     { VxTeethTest x = new VxTeethTest("USA_Child_73", 33, true, "M"); Assert.AreEqual(x.Result, x.Expected, x.Name); }
        [Test]    public void VxTeethTest_USA_Child_N()     { VxTeethTest x = new VxTeethTest("USA_Child_72", 32, true, "N"); Assert.AreEqual(x.Result, x.Expected, x.Name); }
        [Test]    public void VxTeethTest_USA_Child_O()     { VxTeethTest x = new VxTeethTest("USA_Child_71", 31, true, "O"); Assert.AreEqual(x.Result, x.Expected, x.Name); }
        /// <summary>
        /// Lower-right primary positions finish the alphabet run as letter 15 plus the second
        /// digit: 41 gives P and 45 gives T, so the 20 child letters A to T are each expected
        /// exactly once.
        /// </summary>
        [Test]    public void VxTeethTest_USA_Child_P()     { VxTeethTest x = new VxTeethTest("USA_Child_81", 41, true, "P"); Assert.AreEqual(x.Result, x.Expected, x.Name); }
        [Test]    public void VxTeethTest_USA_Child_Q()     { VxTeethTest x = new VxTeethTest("USA_Child_82", 42, true, "Q"); Assert.AreEqual(x.Result, x.Expected, x.Name); }
        [Test]    public void VxTeethTest_USA_Child_R()     { VxTeethTest x = new VxTeethTest("USA_Child_83", 43, true, "R"); Assert.AreEqual(x.Result, x.Expected, x.Name); }
        [Test]    public void VxTeethTest_USA_Child_S()     { VxTeethTest x = new VxTeethTest("USA_Child_84", 44, true, "S"); Assert.AreEqual(x.Result, x.Expected, x.Name); }
        [Test]    public void VxTeethTest_USA_Child_T()     { VxTeethTest x = new VxTeethTest("USA_Child_85", 45, true, "T"); Assert.AreEqual(x.Result, x.Expected, x.Name); }

        // Child Teeth - Adult Mandibular Teeth  
        [Test] public void VxTeethTest_USA_Child_Adult_30() { VxTeethTest x = new VxTeethTest("USA_Child_86", 46, true, ""); Assert.AreEqual(x.Result, x.Expected, x.Name); }
        /// <summary>
        /// The final numeric child cases; 47 and 48 with the flag true must give an empty string
        /// just as 46 does.
        /// </summary>
        [Test] public void VxTeethTest_USA_Child_Adult_31() { VxTeethTest x = new VxTeethTest("USA_Child_87", 47, true, ""); Assert.AreEqual(x.Result, x.Expected, x.Name); }
        [Test] public void VxTeethTest_USA_Child_Adult_32() { VxTeethTest x = new VxTeethTest("USA_Child_88", 48, true, ""); Assert.AreEqual(x.Result, x.Expected, x.Name); }

        // SET Teeth Number Tests 
        //USA_Adult Sets
        [Test] public void VxTeethTest_USA_Adult_1_set()  { VxTeethTest x = new VxTeethTest("USA_Adult_01", 1, false, "1");  x.Teeth = "1";  Assert.AreEqual(x.Result, x.Expected, x.Name); }
        /// <summary>
        /// Every set test passes 1 as the numeric code and then assigns the expected label to Teeth
        /// before the assertion, so Result is read after that assignment and reflects the state it
        /// leaves; for example the case for 2 sets Teeth to "2" and expects Result "2".
        /// </summary>
        [Test] public void VxTeethTest_USA_Adult_2_set()  { VxTeethTest x = new VxTeethTest("USA_Adult_02", 1, false, "2");  x.Teeth = "2";  Assert.AreEqual(x.Result, x.Expected, x.Name); }
        [Test] public void VxTeethTest_USA_Adult_3_set()  { VxTeethTest x = new VxTeethTest("USA_Adult_03", 1, false, "3");  x.Teeth = "3";  Assert.AreEqual(x.Result, x.Expected, x.Name); }
        [Test] public void VxTeethTest_USA_Adult_4_set()  { VxTeethTest x = new VxTeethTest("USA_Adult_04", 1, false, "4");  x.Teeth = "4";  Assert.AreEqual(x.Result, x.Expected, x.Name); }
        [Test] public void VxTeethTest_USA_Adult_5_set()  { VxTeethTest x = new VxTeethTest("USA_Adult_05", 1, false, "5");  x.Teeth = "5";  Assert.AreEqual(x.Result, x.Expected, x.Name); }
        [Test] public void VxTeethTest_USA_Adult_6_set()  { VxTeethTest x = new VxTeethTest("USA_Adult_06", 1, false, "6");  x.Teeth = "6";  Assert.AreEqual(x.Result, x.Expected, x.Name); }
        [Test] public void VxTeethTest_USA_Adult_7_set()  { VxTeethTest x = new VxTeethTest("USA_Adult_07", 1, false, "7");  x.Teeth = "7";  Assert.AreEqual(x.Result, x.Expected, x.Name); }
        [Test] public void VxTeethTest_USA_Adult_8_set()  { VxTeethTest x = new VxTeethTest("USA_Adult_08", 1, false, "8");  x.Teeth = "8";  Assert.AreEqual(x.Result, x.Expected, x.Name); }
        [Test] public void VxTeethTest_USA_Adult_9_set()  { VxTeethTest x = new VxTeethTest("USA_Adult_09", 1, false, "9");  x.Teeth = "9";  Assert.AreEqual(x.Result, x.Expected, x.Name); }
        /// <summary>
        /// Two-digit labels go through the same path as single digits; "10" is assigned as a whole
        /// string and the check expects "10" back, not "1" or "0".
        /// </summary>
        [Test] public void VxTeethTest_USA_Adult_10_set() { VxTeethTest x = new VxTeethTest("USA_Adult_10", 1, false, "10"); x.Teeth = "10"; Assert.AreEqual(x.Result, x.Expected, x.Name); }
        [Test] public void VxTeethTest_USA_Adult_11_set() { VxTeethTest x = new VxTeethTest("USA_Adult_11", 1, false, "11"); x.Teeth = "11"; Assert.AreEqual(x.Result, x.Expected, x.Name); }
        [Test] public void VxTeethTest_USA_Adult_12_set() { VxTeethTest x = new VxTeethTest("USA_Adult_12", 1, false, "12"); x.Teeth = "12"; Assert.AreEqual(x.Result, x.Expected, x.Name); }
        [Test] public void VxTeethTest_USA_Adult_13_set() { VxTeethTest x = new VxTeethTest("USA_Adult_13", 1, false, "13"); x.Teeth = "13"; Assert.AreEqual(x.Result, x.Expected, x.Name); }
        [Test] public void VxTeethTest_USA_Adult_14_set() { VxTeethTest x = new VxTeethTest("USA_Adult_14", 1, false, "14"); x.Teeth = "14"; Assert.AreEqual(x.Result, x.Expected, x.Name); }
        [Test] public void VxTeethTest_USA_Adult_15_set() { VxTeethTest x = new VxTeethTest("USA_Adult_15", 1, false, "15"); x.Teeth = "15"; Assert.AreEqual(x.Result, x.Expected, x.Name); }
        [Test] public void VxTeethTest_USA_Adult_16_set() { VxTeethTest x = new VxTeethTest("USA_Adult_16", 1, false, "16"); x.Teeth = "16"; Assert.AreEqual(x.Result, x.Expected, x.Name); }
        /// <summary>
        /// Lower-jaw labels 17 to 32 are set the same way as upper ones; the numeric argument stays
        /// 1 even though it has no quadrant meaning, so these cases depend on the Teeth assignment
        /// rather than the code.
        /// </summary>
        [Test] public void VxTeethTest_USA_Adult_17_set() { VxTeethTest x = new VxTeethTest("USA_Adult_17", 1, false, "17"); x.Teeth = "17"; Assert.AreEqual(x.Result, x.Expected, x.Name); }
        [Test] public void VxTeethTest_USA_Adult_18_set() { VxTeethTest x = new VxTeethTest("USA_Adult_18", 1, false, "18"); x.Teeth = "18"; Assert.AreEqual(x.Result, x.Expected, x.Name); }
        [Test] public void VxTeethTest_USA_Adult_19_set() { VxTeethTest x = new VxTeethTest("USA_Adult_19", 1, false, "19"); x.Teeth = "19"; Assert.AreEqual(x.Result, x.Expected, x.Name); }
        [Test] public void VxTeethTest_USA_Adult_20_set() { VxTeethTest x = new VxTeethTest("USA_Adult_20", 1, false, "20"); x.Teeth = "20"; Assert.AreEqual(x.Result, x.Expected, x.Name); }
        [Test] public void VxTeethTest_USA_Adult_21_set() { VxTeethTest x = new VxTeethTest("USA_Adult_21", 1, false, "21"); x.Teeth = "21"; Assert.AreEqual(x.Result, x.Expected, x.Name); }
        [Test] public void VxTeethTest_USA_Adult_22_set() { VxTeethTest x = new VxTeethTest("USA_Adult_22", 1, false, "22"); x.Teeth = "22"; Assert.AreEqual(x.Result, x.Expected, x.Name); }
        [Test] public void VxTeethTest_USA_Adult_23_set() { VxTeethTest x = new VxTeethTest("USA_Adult_23", 1, false, "23"); x.Teeth = "23"; Assert.AreEqual(x.Result, x.Expected, x.Name); }
        [Test] public void VxTeethTest_USA_Adult_24_set() { VxTeethTest x = new VxTeethTest("USA_Adult_24", 1, false, "24"); x.Teeth = "24"; Assert.AreEqual(x.Result, x.Expected, x.Name); }
        /// <summary>
        /// Each adult set test mirrors the numeric test with the same expected label, so a label
        /// that passes one way but not the other points at the difference between the constructor
        /// path and the Teeth setter.
        /// </summary>
        [Test] public void VxTeethTest_USA_Adult_25_set() { VxTeethTest x = new VxTeethTest("USA_Adult_25", 1, false, "25"); x.Teeth = "25"; Assert.AreEqual(x.Result, x.Expected, x.Name); }
        [Test] public void VxTeethTest_USA_Adult_26_set() { VxTeethTest x = new VxTeethTest("USA_Adult_27", 1, false, "26"); x.Teeth = "26"; Assert.AreEqual(x.Result, x.Expected, x.Name); }
        [Test] public void VxTeethTest_USA_Adult_27_set() { VxTeethTest x = new VxTeethTest("USA_Adult_27", 1, false, "27"); x.Teeth = "27"; Assert.AreEqual(x.Result, x.Expected, x.Name); }
        [Test] public void VxTeethTest_USA_Adult_28_set() { VxTeethTest x = new VxTeethTest("USA_Adult_28", 1, false, "28"); x.Teeth = "28"; Assert.AreEqual(x.Result, x.Expected, x.Name); }
        [Test] public void VxTeethTest_USA_Adult_29_set() { VxTeethTest x = new VxTeethTest("USA_Adult_29", 1, false, "29"); x.Teeth = "29"; Assert.AreEqual(x.Result, x.Expected, x.Name); }
        [Test] public void VxTeethTest_USA_Adult_30_set() { VxTeethTest x = new VxTeethTest("USA_Adult_30", 1, false, "30"); x.Teeth = "30"; Assert.AreEqual(x.Result, x.Expected, x.Name); }
        [Test] public void VxTeethTest_USA_Adult_31_set() { VxTeethTest x = new VxTeethTest("USA_Adult_31", 1, false, "31"); x.Teeth = "31"; Assert.AreEqual(x.Result, x.Expected, x.Name); }
        /// <summary>
        /// The upper bound of the adult labels; "32" is the largest value written to Teeth in this
        /// class.
        /// </summary>
        [Test] public void VxTeethTest_USA_Adult_32_set() { VxTeethTest x = new VxTeethTest("USA_Adult_32", 1, false, "32"); x.Teeth = "32"; Assert.AreEqual(x.Result, x.Expected, x.Name); }

        // USA_Child Sets
        // Child Teeth - Adult Maxillary Teeth  
        [Test] public void VxTeethTest_USA_Child_Adult_1_set() { VxTeethTest x = new VxTeethTest("USA_Child_58", 1, true, ""); x.Teeth = ""; Assert.AreEqual(x.Result, x.Expected, x.Name); }
        /// <summary>
        /// For the child positions with no letter, Teeth is assigned an empty string and the
        /// expected label is also empty, so these cases check that an empty input comes back empty
        /// with the child flag true.
        /// </summary>
        [Test] public void VxTeethTest_USA_Child_Adult_2_set() { VxTeethTest x = new VxTeethTest("USA_Child_57", 1, true, ""); x.Teeth = ""; Assert.AreEqual(x.Result, x.Expected, x.Name); }
        [Test] public void VxTeethTest_USA_Child_Adult_3_set() { VxTeethTest x = new VxTeethTest("USA_Child_56", 1, true, ""); x.Teeth = ""; Assert.AreEqual(x.Result, x.Expected, x.Name); }

        // Child Teeth - Maxillary Primary Teeth 
        [Test]    public void VxTeethTest_USA_Child_A_set()     { VxTeethTest x = new VxTeethTest("USA_Child_55", 1, true, "A"); x.Teeth = "A"; Assert.AreEqual(x.Result, x.Expected, x.Name); }
        /// <summary>
        /// Letter labels are written to Teeth as single uppercase characters; the case here sets
        /// "B" with the child flag true and expects "B" as Result.
        /// </summary>
        [Test]    public void VxTeethTest_USA_Child_B_set()     { VxTeethTest x = new VxTeethTest("USA_Child_54", 1, true, "B"); x.Teeth = "B"; Assert.AreEqual(x.Result, x.Expected, x.Name); }
        [Test]    public void VxTeethTest_USA_Child_C_set()     { VxTeethTest x = new VxTeethTest("USA_Child_53", 1, true, "C"); x.Teeth = "C"; Assert.AreEqual(x.Result, x.Expected, x.Name); }
        [Test]    public void VxTeethTest_USA_Child_D_set()     { VxTeethTest x = new VxTeethTest("USA_Child_52", 1, true, "D"); x.Teeth = "D"; Assert.AreEqual(x.Result, x.Expected, x.Name); }
        [Test]    public void VxTeethTest_USA_Child_E_set()     { VxTeethTest x = new VxTeethTest("USA_Child_51", 1, true, "E"); x.Teeth = "E"; Assert.AreEqual(x.Result, x.Expected, x.Name); }
        [Test]    public void VxTeethTest_USA_Child_F_set()     { VxTeethTest x = new VxTeethTest("USA_Child_61", 1, true, "F"); x.Teeth = "F"; Assert.AreEqual(x.Result, x.Expected, x.Name); }
        [Test]    public void VxTeethTest_USA_Child_G_set()     { VxTeethTest x = new VxTeethTest("USA_Child_62", 1, true, "G"); x.Teeth = "G"; Assert.AreEqual(x.Result, x.Expected, x.Name); }
        [Test]    public void VxTeethTest_USA_Child_H_set()     { VxTeethTest x = new VxTeethTest("USA_Child_63", 1, true, "H"); x.Teeth = "H"; Assert.AreEqual(x.Result, x.Expected, x.Name); }
        [Test]    public void VxTeethTest_USA_Child_I_set()     { VxTeethTest x = new VxTeethTest("USA_Child_64", 1, true, "I"); x.Teeth = "I"; Assert.AreEqual(x.Result, x.Expected, x.Name); }
        [Test]    public void VxTeethTest_USA_Child_J_set()     { VxTeethTest x = new VxTeethTest("USA_Child_65", 1, true, "J"); x.Teeth = "J"; Assert.AreEqual(x.Result, x.Expected, x.Name); }

        // Child Teeth - Adult Maxillary Teeth 
        [Test] public void VxTeethTest_USA_Child_Adult_14_set() { VxTeethTest x = new VxTeethTest("USA_Child_66", 1, true, ""); x.Teeth = ""; Assert.AreEqual(x.Result, x.Expected, x.Name); }
        /// <summary>
        /// Same empty-in, empty-out check as the earlier child set tests, for the upper-left group
        /// of names ending 66 to 68.
        /// </summary>
        [Test] public void VxTeethTest_USA_Child_Adult_15_set() { VxTeethTest x = new VxTeethTest("USA_Child_67", 1, true, ""); x.Teeth = ""; Assert.AreEqual(x.Result, x.Expected, x.Name); }
        [Test] public void VxTeethTest_USA_Child_Adult_16_set() { VxTeethTest x = new VxTeethTest("USA_Child_68", 1, true, ""); x.Teeth = ""; Assert.AreEqual(x.Result, x.Expected, x.Name); }

        // Child Teeth - Mandibular Adult Teeth 
        [Test] public void VxTeethTest_USA_Child_Adult_17_set() { VxTeethTest x = new VxTeethTest("USA_Child_78", 1, true, ""); x.Teeth = ""; Assert.AreEqual(x.Result, x.Expected, x.Name); }
        /// <summary>
        /// The lower-jaw empty cases keep the same shape: code 1, child flag true, Teeth set to an
        /// empty string, and an empty string expected.
        /// </summary>
        [Test] public void VxTeethTest_USA_Child_Adult_18_set() { VxTeethTest x = new VxTeethTest("USA_Child_77", 1, true, ""); x.Teeth = ""; Assert.AreEqual(x.Result, x.Expected, x.Name); }
        [Test] public void VxTeethTest_USA_Child_Adult_19_set() { VxTeethTest x = new VxTeethTest("USA_Child_76", 1, true, ""); x.Teeth = ""; Assert.AreEqual(x.Result, x.Expected, x.Name); }

        // Child Teeth - Mandibular Primary Teeth     
        [Test]    public void VxTeethTest_USA_Child_K_set()     { VxTeethTest x = new VxTeethTest("USA_Child_75", 1, true, "K"); x.Teeth = "K"; Assert.AreEqual(x.Result, x.Expected, x.Name); }
        /// <summary>
        /// Lower-jaw letters K to T are set and checked the same way as the upper letters; the case
        /// here sets "L" and expects "L".
        /// </summary>
        [Test]    public void VxTeethTest_USA_Child_L_set()     { VxTeethTest x = new VxTeethTest("USA_Child_74", 1, true, "L"); x.Teeth = "L"; Assert.AreEqual(x.Result, x.Expected, x.Name); }
        [Test]    public void VxTeethTest_USA_Child_M_set()     { VxTeethTest x = new VxTeethTest("USA_Child_73", 1, true, "M"); x.Teeth = "M"; Assert.AreEqual(x.Result, x.Expected, x.Name); }
        [Test]    public void VxTeethTest_USA_Child_N_set()     { VxTeethTest x = new VxTeethTest("USA_Child_72", 1, true, "N"); x.Teeth = "N"; Assert.AreEqual(x.Result, x.Expected, x.Name); }
        [Test]    public void VxTeethTest_USA_Child_O_set()     { VxTeethTest x = new VxTeethTest("USA_Child_71", 1, true, "O"); x.Teeth = "O"; Assert.AreEqual(x.Result, x.Expected, x.Name); }
        /// <summary>
        /// "P" is the first lower-right letter and follows directly after "O", matching the order
        /// the numeric tests expect for codes 41 and 31.
        /// </summary>
        [Test]    public void VxTeethTest_USA_Child_P_set()     { VxTeethTest x = new VxTeethTest("USA_Child_81", 1, true, "P"); x.Teeth = "P"; Assert.AreEqual(x.Result, x.Expected, x.Name); }
        [Test]    public void VxTeethTest_USA_Child_Q_set()     { VxTeethTest x = new VxTeethTest("USA_Child_82", 1, true, "Q"); x.Teeth = "Q"; Assert.AreEqual(x.Result, x.Expected, x.Name); }
        [Test]    public void VxTeethTest_USA_Child_R_set()     { VxTeethTest x = new VxTeethTest("USA_Child_83", 1, true, "R"); x.Teeth = "R"; Assert.AreEqual(x.Result, x.Expected, x.Name); }
        [Test]    public void VxTeethTest_USA_Child_S_set()     { VxTeethTest x = new VxTeethTest("USA_Child_84", 1, true, "S"); x.Teeth = "S"; Assert.AreEqual(x.Result, x.Expected, x.Name); }
        [Test]    public void VxTeethTest_USA_Child_T_set()     { VxTeethTest x = new VxTeethTest("USA_Child_85", 1, true, "T"); x.Teeth = "T"; Assert.AreEqual(x.Result, x.Expected, x.Name); }

        // Child Teeth - Adult Mandibular Teeth 
        [Test] public void VxTeethTest_USA_Child_Adult_30_set() { VxTeethTest x = new VxTeethTest("USA_Child_86", 1, true, ""); x.Teeth = ""; Assert.AreEqual(x.Result, x.Expected, x.Name); }
        /// <summary>
        /// The final set cases end the class with the same empty-label pattern; as with all others,
        /// they run between Init and Dispose and so see the flag as true.
        /// </summary>
        [Test] public void VxTeethTest_USA_Child_Adult_31_set() { VxTeethTest x = new VxTeethTest("USA_Child_87", 1, true, ""); x.Teeth = ""; Assert.AreEqual(x.Result, x.Expected, x.Name); }
        [Test] public void VxTeethTest_USA_Child_Adult_32_set() { VxTeethTest x = new VxTeethTest("USA_Child_88", 1, true, ""); x.Teeth = ""; Assert.AreEqual(x.Result, x.Expected, x.Name); }

    }
}
