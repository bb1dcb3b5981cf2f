/*
 * Checks sensor and output numbers against fixed limits or limits computed from Parameters card
 * counts, and adds bit and time-difference helpers. The parameterless constructor leaves prms
 * null, so methods that read prms throw NullReferenceException unless the Parameters constructor
 * was used. When NumCards is zero, sensors 1 to 24 or outputs 1 to 18 pass without consulting the
 * card counts.
 */
using System;

namespace Nortadex.IQM.DllInterface
{
    public class Utilities
    {
        private Parameters prms;

        public Utilities(Parameters prms)
        {
            this.prms = prms;       
        }

        public Utilities()
        {
        }
        /// <summary>
        /// Accepts 0 through 24 inclusive, regardless of configuration.
        /// </summary>
        public bool ValidateSensorNum(int sensor)
        {
            if (sensor >= 0 && sensor <= 24)
            {
               return true;
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// Accepts 0 through 18 inclusive.
        /// </summary>
        public bool ValidateOutputNum(int output)
        {
            if (output >= 0 && output <= 18)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// The card-based range is one-based: with 2 active cards of 8 sensors, 1 through 16 pass
        /// and 0 fails.
        /// </summary>
        public bool NumSensorValid(int sensor)
        {
            if ((prms.NumCards == 0) && (sensor > 0) && 
                                       (sensor <= 24))
            {
                return true;
            }
            else if ((sensor > 0) && (sensor <= 
               (prms.NumActiveCards*prms.NumSensorsPerCard)))
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// Unlike the one-argument overload, the card-based range is zero-based: with 16 sensors, 0
        /// through 15 pass.
        /// </summary>
        public bool NumSensorValid(int sensor, int numCards)
        {
            if ((prms.NumCards == 0) & (sensor > 0) && (sensor <= 24))
            {
                return true;
            }
            else if ((sensor >= 0) & (sensor < (prms.NumActiveCards * 
                                    prms.NumSensorsPerCard)))
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// Zero-based card range; outputs 12 and 13 also pass whenever rev_ain is positive, even
        /// outside that range.
        /// </summary>
        public bool NumOutputValid(int output, int numCards, int rev_ain)
        {
            if ((prms.NumCards == 0) && (output > 0) && 
                (output <= 18))
            {
                return true;
            }            
            else if ((output >= 0) && (output < (prms.NumActiveCards *
                        prms.NumOutputsPerCard)))
            {
                return true;
	        }
            else if (((output == 12)||(output == 13)) && (rev_ain > 0))
            {
                return true;
            }
	        else
	        {
	            return false;
	        }
        }
        /// <summary>
        /// Six outputs with no cards; otherwise, e.g., 3 active cards of 4 outputs gives 12.
        /// </summary>
        public int NumOutputs()
        {
            if (prms.NumCards == 0)
            {
                return 6;
            }           
            else
            {
                return prms.NumActiveCards * prms.NumOutputsPerCard;
            }
        }
        /// <summary>
        /// One-based: with 12 outputs, 1 through 12 pass.
        /// </summary>
        public bool NumOutputValid(int output)
        {
            if ((prms.NumCards == 0) && (output > 0) && 
                (output <= 18))
            {
	            return true;
            }            
            else if ((output > 0) && (output <= (prms.NumActiveCards *
                        prms.NumOutputsPerCard)))
            {
                return true;
            }
            else
            {
                return false;
            }
        }
	    /// <summary>
	    /// "None" yields false without parsing; Convert.ToUInt32 throws on negative or non-numeric
	    /// text, and "0" passes.
	    /// </summary>
	    public bool NumOutputValid(string output)
        {
            bool bRet = false;
            if (output != "None")
            {
	           if ((prms.NumCards == 0) && 
                    (Convert.ToUInt32(output) <= 18))
	                    bRet = true;
	           else if (Convert.ToUInt32(output) <= (prms.NumActiveCards *
                       prms.NumOutputsPerCard))
	                    bRet = true;
            }
            return bRet;
        }	

        /// <summary>
        /// Zero-based bit position: value 13 with bit 2 becomes 9.
        /// </summary>
        public void BitClearInteger(ref int value, int bit)
        {	        
            value=value & (~(1 << bit));
        }
        /// <summary>
        /// Value 9 with bit 1 becomes 11.
        /// </summary>
        public void BitSetInteger(ref int value, int bit)
        {
            value = value | (1 << bit);
        }
        /// <summary>
        /// BitTestInteger(9, 3) is true because 9 has the 8 bit set.
        /// </summary>
        public bool BitTestInteger(int value, int bit)
        {	        
            if ((value & (1 << bit)) == 0)
	            return false;
            else
	            return true;
        }
        /// <summary>
        /// Positive when datDay2 is later; fractions truncate toward zero, so 2.9 seconds gives 2.
        /// </summary>
        public int DiffSeconds(DateTime datDay1, DateTime datDay2)
        {
            TimeSpan dt;
            dt = datDay2 - datDay1;
            return (int)(dt.TotalSeconds);
        }
    }
}
