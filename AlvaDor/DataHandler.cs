/*
 * Wraps the BusinessLogic singleton so that its event-driven loading can be waited on by NUnit
 * test code. The constructor initializes the singleton and subscribes to its lifecycle events.
 * Those handlers advance the state field, which LoadData polls. After data loads, more handlers
 * are attached so that QueryData can wait on a flag that DataUpdated clears. An Error event fails
 * the test.
 */
using System.Threading;
using NUnit.Framework;
using DraleNor;

namespace AlvaDor
{
    public class DataHandler
    {
        #region Constants

        /// <summary>
        /// Order matters: LoadData treats every value above PROCESSING (ERROR, LOADED, READY) as
        /// the end of its wait.
        /// </summary>
        private enum DATAHANDLER_STATE
        {
            UNINITIALIZED = 0,
            PROCESSING,
            ERROR,
            LOADED,
            READY
        }

        #endregion

        #region Variables

        private int state = (int)DATAHANDLER_STATE.UNINITIALIZED;
        private bool query = false;

        #endregion

        #region Properties

        public BusinessLogic Bl => BusinessLogic.Instance;
        #endregion

        #region Contstructor

        /// <summary>
        ///    Initializes the businesslogic/R events.
        /// </summary>
        public DataHandler()
        {
            Bl.Init();
            Bl.Processing += new VxInfoEventHandler(DataHandler_Processing);
            Bl.Ready += new VxInfoEventHandler(DataHandler_Ready);
            Bl.Error += new VxErrorEventHandler(DataHandler_Error);
            Bl.DataLoaded += new VxInfoEventHandler(DataHandler_DataLoaded);
        }

        #endregion

        #region Methods

        public void LoadData()
        {
            // Polls every 100 ms with no timeout, and also returns after an error because ERROR
            // sorts after PROCESSING.
            while (state <= (int)DATAHANDLER_STATE.PROCESSING)
                Thread.Sleep(100);
        }

        public void QueryData(string filter)
        {
            // The flag is raised before the filter is assigned, so a DataUpdated that arrives
            // while the filter is being set still ends the wait.
            query = true;
            Bl.ImageFilter = filter;
            while (query)
                Thread.Sleep(100);
        }

        #endregion

        #region Event Handling

        private void DataHandler_Processing()
        {
            state = (int)DATAHANDLER_STATE.PROCESSING;
        }

        private void DataHandler_Ready()
        {
            state = (int)DATAHANDLER_STATE.READY;
        }

        private void DataHandler_Error(VxErrorEventArgs e)
        {
            state = (int)DATAHANDLER_STATE.ERROR;
            Assert.Fail(e.Message);
        }

        private void DataHandler_DataLoaded()
        {
            state = (int)DATAHANDLER_STATE.LOADED;
            // Subscribed only after data has loaded, so QueryData can only return once DataLoaded
            // has fired; each DataLoaded event adds another subscription.
            Bl.DataUpdated +=new VxInfoEventHandler(DataHandler_DataUpdated);
            Bl.ImageLoaded +=new VxImageEventHandler(DataHandler_ImageLoaded);
            Bl.PatientLoaded +=new VxImageEventHandler(DataHandler_PatientLoaded);
            Bl.TypeLoaded +=new VxImageEventHandler(DataHandler_TypeLoaded);
        }

        private void DataHandler_DataUpdated()
        {
            query = false;
        }

        private void DataHandler_ImageLoaded(VxEventArgs e)
        {
        }
        private void DataHandler_PatientLoaded(VxEventArgs e)
        {
        }
        private void DataHandler_TypeLoaded(VxEventArgs e)
        {
        }
        #endregion
    }
}
