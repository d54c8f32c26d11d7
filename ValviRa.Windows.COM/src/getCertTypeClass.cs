/*
 * Works out which of four certificate providers (SZCA, NETCA, GDCA, BJCA) reports a certificate by
 * calling each provider's check in turn, starting with the configured type and stopping at the
 * first hit. Both static methods use the same orders and the same rules for reading each check's
 * result. When a provider is chosen, its name is passed to ComClass.setNORVOBEXType and then
 * returned. An empty result skips that call. The second method also hands the caller the device
 * handle that its NETCA check writes. Neither method keeps state in this class, so calls can be
 * made in any order.
 */
using System;
using System.Windows.Forms;
using ValviRa.Windows.CommonClass;

namespace ValviRa.Windows.COM
{
    /// <summary>
    /// Holds only static methods and no fields, so nothing is carried between calls except what
    /// ComClass.setNORVOBEXType stores.
    /// </summary>
    public  class getCertTypeClass
    {        
        /// <summary>
        /// Returns the first provider whose check reports a certificate, trying IniNORVOBEXType first
        /// and then the others in a fixed order per case. Returns an empty string when none is
        /// found. A check result of 0 means not found for NETCA, GDCA and SZCA. For BJCA, anything
        /// at or below 0 means not found. Any exception from a provider check reaches the caller.
        /// </summary>
        public static string getNORVOBEXTypeFun(string IniNORVOBEXType)
        {
            // Every branch of the switch, default included, assigns result again, so this starting
            // value is replaced before it can reach the return.
            string result = "NETCA";
            try
            {
                // The string switch matches exactly and is case-sensitive, so a value such as
                // "szca" or " SZCA" falls through to the default order.
                switch (IniNORVOBEXType)
                {
                    case "SZCA":
                        // The checks are nested so that a later provider is called only when every
                        // earlier one reported nothing. For example, with "SZCA" configured, if
                        // CheckSZCA returns 0, checkNetCA returns 0 and GdcaCheck returns 2, the
                        // result is "GDCA" and CheckBJCA is never called.
                        int reSZ = SZCA.SZCA_Com.CheckSZCA();
                        if (reSZ == 0)
                        {
                            int reNETCA = NETCA.GetNetcaCerts.checkNetCA();
                            if (reNETCA == 0)
                            {
                                int reGDCA = GDCA.GDCA_Com.GdcaCheck();
                                if (reGDCA == 0)
                                {
                                    int reBJCA = BJCA.BJCA_COM.CheckBJCA();
                                    // Since the test is <= 0 and not == 0, a BJCA result of -1
                                    // counts as not found and, at this last step of the order,
                                    // gives the empty result.
                                    if (reBJCA <= 0)
                                    {
                                        // The empty string is the no-provider outcome, and the
                                        // check below keeps it from being stored through
                                        // setNORVOBEXType.
                                        result = "";
                                    }
                                    else
                                    {
                                        result = "BJCA";
                                    }
                                }
                                else
                                {
                                    result = "GDCA";
                                }
                            }

                            else
                            {
                                result = "NETCA";
                            }
                        }
                        else
                        {
                            result = "SZCA";
                        }
                        break;
                    // The order here is GDCA, NETCA, SZCA, BJCA, so SZCA is tried before BJCA. The
                    // SZCA-first case instead tries GDCA before BJCA.
                    case "GDCA":
                        int reGDCA_001 = GDCA.GDCA_Com.GdcaCheck();
                        if (reGDCA_001 == 0)
                        {
                            int reNETCA_001 = NETCA.GetNetcaCerts.checkNetCA();
                            if (reNETCA_001 == 0)
                            {
                                int reSZ_001 = SZCA.SZCA_Com.CheckSZCA();
                                if (reSZ_001 == 0)
                                {
                                    int reBJCA_001 = BJCA.BJCA_COM.CheckBJCA();
                                    if (reBJCA_001 <= 0)
                                    {
                                        result = "";
                                    }
                                    else
                                    {
                                        result = "BJCA";
                                    }
                                }
                                else
                                {
                                    result = "SZCA";
                                }
                            }

                            else
                            {
                                result = "NETCA";
                            }
                        }
                        else
                        {
                            result = "GDCA";
                        }
                        break;
                    // This produces the same check order as the default branch (NETCA, GDCA, SZCA,
                    // BJCA), so configuring "NETCA" behaves exactly like an unknown value.
                    case "NETCA":
                        int reNETCA_002 = NETCA.GetNetcaCerts.checkNetCA();
                        if (reNETCA_002 == 0)
                        {
                            int reGDCA_002 = GDCA.GDCA_Com.GdcaCheck();
                            if (reGDCA_002 == 0)
                            {
                                int reSZ_002 = SZCA.SZCA_Com.CheckSZCA();
                                if (reSZ_002 == 0)
                                {
                                    int reBJCA_002 = BJCA.BJCA_COM.CheckBJCA();
                                    if (reBJCA_002 <= 0)
                                    {
                                        result = "";
                                    }
                                    else
                                    {
                                        result = "BJCA";
                                    }
                                }
                                else
                                {
                                    result = "SZCA";
                                }
                            }

                            else
                            {
                                result = "GDCA";
                            }
                        }
                        else
                        {
                            result = "NETCA";
                        }
                        break;
                    // BJCA has already been tried here, so the fallback order is NETCA, GDCA,
                    // SZCA, and the empty result comes after SZCA instead of after BJCA.
                    case "BJCA":
                        int reBJCA_003 = BJCA.BJCA_COM.CheckBJCA();
                        // Any non-positive BJCA result moves on to the other providers. For
                        // example, CheckBJCA returning -1, then checkNetCA returning 1, gives
                        // "NETCA".
                        if (reBJCA_003 <= 0)
                        {
                            int reNETCA_003 = NETCA.GetNetcaCerts.checkNetCA();
                            if (reNETCA_003 == 0)
                            {
                                int reGDCA_003 = GDCA.GDCA_Com.GdcaCheck();
                                if (reGDCA_003 == 0)
                                {
                                    int reSZ_003 = SZCA.SZCA_Com.CheckSZCA();
                                    if (reSZ_003 == 0)
                                    {
                                        result = "";
                                    }
                                    else
                                    {
                                        result = "SZCA";
                                    }
                                }
                                else
                                {
                                    result = "GDCA";
                                }
                            }

                            else
                            {
                                result = "NETCA";
                            }
                        }
                        else
                        {
                            result = "BJCA";
                        }
                        // Each case ends with break because C# does not allow one switch section
                        // to fall into the next.
                        break;

                    // Unrecognised or null configured types use the NETCA-first order.
                    default:
                        int reNETCA_004 = NETCA.GetNetcaCerts.checkNetCA();
                        if (reNETCA_004 == 0)
                        {
                            int reGDCA_004 = GDCA.GDCA_Com.GdcaCheck();
                            if (reGDCA_004 == 0)
                            {
                                int reSZ_004 = SZCA.SZCA_Com.CheckSZCA();
                                if (reSZ_004 == 0)
                                {
                                    int reBJCA_004 = BJCA.BJCA_COM.CheckBJCA();
                                    if (reBJCA_004 <= 0)
                                    {
                                        result = "";
                                    }
                                    else
                                    {
                                        result = "BJCA";
                                    }
                                }
                                else
                                {
                                    result = "SZCA";
                                }
                            }

                            else
                            {
                                result = "GDCA";
                            }
                        }
                        else
                        {
                            result = "NETCA";
                        }
                        break;                           

                }
                // setNORVOBEXType is called only after a provider has been chosen. If a check
                // throws, control leaves before this point, so nothing is stored for that call.
                if (result != "")
                {
                    ComClass.setNORVOBEXType(result);
                }
            }
            catch (Exception)
            {
                // A bare throw rethrows the same exception object, keeping its original stack
                // trace for the caller.
                throw;
            }
            // The value returned is the one just passed to setNORVOBEXType, or the empty string
            // when nothing was found.
            return result;
        }

        /// <summary>
        /// Same search as getNORVOBEXTypeFun, but the NETCA check also yields a device handle through
        /// outDeviceSet. The handle is only written when the NETCA check is actually reached. When
        /// an earlier provider in the order is found first, the caller gets IntPtr.Zero. When NETCA
        /// is checked but another provider is selected afterwards, the caller still gets whatever
        /// the NETCA check wrote.
        /// </summary>
        public static string getNORVOBEXTypeFunWithDeviceSet(string IniNORVOBEXType,out IntPtr outDeviceSet)
        {            
            // The out parameter must be definitely assigned before the method returns, so it
            // starts as IntPtr.Zero. This is also the value the caller sees on every path that
            // never reaches the NETCA check.
            outDeviceSet = IntPtr.Zero;
            // As in the first method, every switch branch overwrites this starting value before
            // the return.
            string result = "NETCA";
            try
            {
                switch (IniNORVOBEXType)
                {
                    case "SZCA":
                        int reSZ = SZCA.SZCA_Com.CheckSZCA();
                        if (reSZ == 0)
                        {
                            // This call writes outDeviceSet directly, so any value set before is
                            // replaced. With "SZCA" configured and CheckSZCA returning non-zero,
                            // this line is skipped and the handle stays IntPtr.Zero.
                            int reNETCA = NETCA.GetNetcaCerts.checkNetCAWithDeviceSet(out outDeviceSet);
                            if (reNETCA == 0)
                            {
                                int reGDCA = GDCA.GDCA_Com.GdcaCheck();
                                if (reGDCA == 0)
                                {
                                    int reBJCA = BJCA.BJCA_COM.CheckBJCA();
                                    // If GDCA or BJCA is selected after this point, the handle
                                    // from the NETCA check above is still what the caller
                                    // receives, even though the result names another provider.
                                    if (reBJCA <= 0)
                                    {
                                        result = "";
                                    }
                                    else
                                    {
                                        result = "BJCA";
                                    }
                                }
                                else
                                {
                                    result = "GDCA";
                                }
                            }

                            else
                            {
                                result = "NETCA";
                            }
                        }
                        else
                        {
                            result = "SZCA";
                        }
                        break;
                    case "GDCA":
                        // For "GDCA", the handle is written only when GdcaCheck returns 0, because
                        // only then is the NETCA check reached.
                        int reGDCA_001 = GDCA.GDCA_Com.GdcaCheck();
                        if (reGDCA_001 == 0)
                        {
                            // The NETCA check is second in this order, so a GDCA hit returns
                            // "GDCA" with IntPtr.Zero, while a GDCA miss always fills the handle
                            // before SZCA and BJCA are tried.
                            int reNETCA_001 = NETCA.GetNetcaCerts.checkNetCAWithDeviceSet(out outDeviceSet);
                            if (reNETCA_001 == 0)
                            {
                                int reSZ_001 = SZCA.SZCA_Com.CheckSZCA();
                                if (reSZ_001 == 0)
                                {
                                    int reBJCA_001 = BJCA.BJCA_COM.CheckBJCA();
                                    if (reBJCA_001 <= 0)
                                    {
                                        result = "";
                                    }
                                    else
                                    {
                                        result = "BJCA";
                                    }
                                }
                                else
                                {
                                    result = "SZCA";
                                }
                            }

                            else
                            {
                                result = "NETCA";
                            }
                        }
                        else
                        {
                            result = "GDCA";
                        }
                        break;
                    case "NETCA":
                        // With NETCA first, every path that gets past the switch has run this
                        // call, so the handle is always written whichever provider is finally
                        // selected, or none.
                        int reNETCA_002 = NETCA.GetNetcaCerts.checkNetCAWithDeviceSet(out outDeviceSet);
                        if (reNETCA_002 == 0)
                        {
                            int reGDCA_002 = GDCA.GDCA_Com.GdcaCheck();
                            if (reGDCA_002 == 0)
                            {
                                int reSZ_002 = SZCA.SZCA_Com.CheckSZCA();
                                if (reSZ_002 == 0)
                                {
                                    int reBJCA_002 = BJCA.BJCA_COM.CheckBJCA();
                                    if (reBJCA_002 <= 0)
                                    {
                                        result = "";
                                    }
                                    else
                                    {
                                        result = "BJCA";
                                    }
                                }
                                else
                                {
                                    result = "SZCA";
                                }
                            }

                            else
                            {
                                result = "GDCA";
                            }
                        }
                        else
                        {
                            result = "NETCA";
                        }
                        break;
                    case "BJCA":
                        // For "BJCA", the handle is written only when CheckBJCA returns 0 or less.
                        // A positive BJCA result returns "BJCA" with IntPtr.Zero.
                        int reBJCA_003 = BJCA.BJCA_COM.CheckBJCA();
                        if (reBJCA_003 <= 0)
                        {
                            // As in the first method, a negative BJCA result such as -1 is handled
                            // like 0 and moves the search on to this NETCA check.
                            int reNETCA_003 = NETCA.GetNetcaCerts.checkNetCAWithDeviceSet(out outDeviceSet);
                            if (reNETCA_003 == 0)
                            {
                                int reGDCA_003 = GDCA.GDCA_Com.GdcaCheck();
                                if (reGDCA_003 == 0)
                                {
                                    // SZCA is last in this order, so if it also returns 0 the
                                    // result is empty, yet the caller still gets the handle
                                    // written by the NETCA check.
                                    int reSZ_003 = SZCA.SZCA_Com.CheckSZCA();
                                    if (reSZ_003 == 0)
                                    {
                                        result = "";
                                    }
                                    else
                                    {
                                        result = "SZCA";
                                    }
                                }
                                else
                                {
                                    result = "GDCA";
                                }
                            }

                            else
                            {
                                result = "NETCA";
                            }
                        }
                        else
                        {
                            result = "BJCA";
                        }
                        break;

                    // Unrecognised or null configured types also check NETCA first, so the handle
                    // is always written in this case.
                    default:
                        // The handle produced here is returned with "NETCA" when that check
                        // reports a certificate. Otherwise it goes back alongside "GDCA", "SZCA",
                        // "BJCA" or the empty string.
                        int reNETCA_004 = NETCA.GetNetcaCerts.checkNetCAWithDeviceSet(out outDeviceSet);
                        if (reNETCA_004 == 0)
                        {
                            int reGDCA_004 = GDCA.GDCA_Com.GdcaCheck();
                            if (reGDCA_004 == 0)
                            {
                                int reSZ_004 = SZCA.SZCA_Com.CheckSZCA();
                                if (reSZ_004 == 0)
                                {
                                    int reBJCA_004 = BJCA.BJCA_COM.CheckBJCA();
                                    if (reBJCA_004 <= 0)
                                    {
                                        result = "";
                                    }
                                    else
                                    {
                                        result = "BJCA";
                                    }
                                }
                                else
                                {
                                    result = "SZCA";
                                }
                            }

                            else
                            {
                                result = "GDCA";
                            }
                        }
                        else
                        {
                            result = "NETCA";
                        }
                        break;

                }
                // As in the first method, only a non-empty result reaches setNORVOBEXType. The
                // handle is returned whether or not anything was stored.
                if (result != "")
                {
                    ComClass.setNORVOBEXType(result);
                }
            }
            catch (Exception)
            {
                // A rethrown exception ends the call before the return, so the caller gets no
                // result string, and an exception raised inside the NETCA check leaves no usable
                // handle.
                throw;
            }
            // The caller should read outDeviceSet together with the NETCA check order shown above,
            // because the handle may be non-zero even when the returned provider is not "NETCA".
            return result;
        }
    }
}
