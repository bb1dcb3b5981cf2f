using System.Runtime.InteropServices;

namespace Nortadex.IQM.DllInterface
{
    #region Class

    /// <summary>
    /// Entry point that builds a single Parameters and Errors and shares them with every wrapper,
    /// so they all see the same cache and events.
    /// </summary>
    public class DllInterface
    {
        /// <summary>
        /// These private limits are used by nothing in this class; the live checks read from
        /// Parameters.
        /// </summary>
        private const double MinimumRate = 0.0;
        private const double MaximumRate = 999.9;

        private const double MinimumThick = 0.0;
        private const double MaximumThick = 999.9;

        private const double MinimumPterm = 0.0;
        private const double MaximumPterm = 9999;

        private const double MinimumIterm = 0.0;
        private const double MaximumIterm = 999.9;

        private const double MinimumDterm = 0.0;
        private const double MaximumDterm = 99.9;

        private const double MinimumFSOut = (-10.0);
        private const double MaximumFSOut = 10.0;

        private const double MinimumSlew = 0.0;
        private const double MaximumSlew = 100.0;

        private ControlLoop cl;
        private Material mtrl;
        private OpMode om;
        private Parameters prms;
        private Readings rd;
        private Utilities utl;

        /// <summary>
        /// Handlers attached here receive the events of every wrapper, since each wrapper was given
        /// this instance.
        /// </summary>
        public Errors err = new Errors();

        public DllInterface()
        {
            prms = new Parameters();
            cl = new ControlLoop(prms, err);
            mtrl = new Material(prms, err);
            om = new OpMode(prms, err);
            // Readings is built after the control-loop and material wrappers because it takes
            // both.
            rd = new Readings(cl, mtrl, prms, err);
            utl = new Utilities(prms);
        }

        public ControlLoop Cl
        {
            get { return cl; }
        }

        public Material Mtrl
        {
            get { return mtrl; }
        }

        public OpMode Om
        {
            get { return om; }
        }

        public Parameters Prms
        {
            get { return prms; }
        }

        public Readings Rd
        {
            get { return rd; }
        }

        public Utilities Util
        {
            get { return utl; }
        }

        public Errors Err
        {
            get { return err; }
        }

        // External function list for adc and board access
        // void SqmBoardInfo(int brd, unsigned long *bus, unsigned long *slot, unsigned long *function)
        // SqmWriteADC0(int brd, double adc, double fs)
        // SqmWriteADC1(int brd, double adc, double fs)
        // SqmWriteADC2(int brd, double adc, double fs)
        // SqmWritePeriod(int brd, double period)
        // SqmPulseClear(int brd)
        // SqmPulseStart(int brd)
        // SqmReadControl(int brd)
        // SqmWriteControl(int brd, unsigned long ctrl)
        // SqmReadStatus(int brd)
        // SqmReadXtal0Count(int brd)
        // SqmReadXtal1Count(int brd)
        // SqmReadXtal2Count(int brd)
        // SqmGetEngMode()
        // SqmSetEngMode(int mode)

        // void SqmBoardInfo(int brd, unsigned long *bus, unsigned long *slot, unsigned long *function) 
        [DllImport("iqm233.dll")]
        public static extern void SqmBoardInfo(int brd, ref int bus, ref int slot, ref int function);

        // void SqmWriteADC0(int brd, double adc, double fs) 
        [DllImport("iqm233.dll")]
        public static extern void SqmWriteADC0(int brd, double adc, double fs);

        // void SqmWriteADC1(int brd, double adc, double fs) 
        [DllImport("iqm233.dll")]
        public static extern void SqmWriteADC1(int brd, double adc, double fs);

        // void SqmWriteADC2(int brd, double adc, double fs) 
        [DllImport("iqm233.dll")]
        public static extern void SqmWriteADC2(int brd, double adc, double fs);

        // void SqmWritePeriod(int brd, double period) 
        [DllImport("iqm233.dll")]
        public static extern void SqmWritePeriod(int brd, double period);

        // void SqmPulseClear(int brd) 
        [DllImport("iqm233.dll")]
        public static extern void SqmPulseClear(int brd);

        // void SqmPulseStart(int brd) 
        [DllImport("iqm233.dll")]
        public static extern void SqmPulseStart(int brd);

        // long SqmReadControl(int brd) 
        [DllImport("iqm233.dll")]
        public static extern uint SqmReadControl(int brd);

        // void SqmWriteControl(int brd, unsigned long ctrl) 
        [DllImport("iqm233.dll")]
        public static extern void SqmWriteControl(int brd, uint ctrl);

        // long SqmReadStatus(int brd) 
        [DllImport("iqm233.dll")]
        public static extern uint SqmReadStatus(int brd);

        // long SqmReadXtal0Count(int brd) 
        [DllImport("iqm233.dll")]
        public static extern uint SqmReadXtal0Count(int brd);

        // long SqmReadXtal1Count(int brd) 
        [DllImport("iqm233.dll")]
        public static extern uint SqmReadXtal1Count(int brd);

        // long SqmReadXtal2Count(int brd) 
        [DllImport("iqm233.dll")]
        public static extern uint SqmReadXtal2Count(int brd);

        // int SqmGetEngMode() 
        [DllImport("iqm233.dll")]
        public static extern int SqmGetEngMode();

        // void SqmSetEngMode(int mode)                   
        [DllImport("iqm233.dll")]
        public static extern void SqmSetEngMode(int mode);

    }
    #endregion Class
}
