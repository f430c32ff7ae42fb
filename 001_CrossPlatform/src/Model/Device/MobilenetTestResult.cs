/*
 * Collects pass, fail, and in-progress results for a mobile network connectivity test from three
 * kinds of input: a controller domain status, a GPRS port status, and lowercase, pipe-separated
 * log lines. ResetTest puts all twelve checks in TestInProgress. The Apply methods then move
 * checks to Passed or Failed as evidence arrives, and later inputs can overwrite earlier ones
 * except where a method tests for TestInProgress. FinalizeTest counts the checks still in
 * progress, forces them to Failed, and returns that count.
 */
using System;
using BLEApp.CrossPlatform.Services;
using Mobile.Common.Core;
using S1000Interface = LORVEVIK.Embedded.Messaging.S1000;

namespace BLEApp.CrossPlatform.Model.Device
{
    public class MobilenetTestResult
    {
        #region Public Properties

        /// <summary>
        /// The first seven checks are set from the GPRS status; the five remote-address checks
        /// below are set from the domain status and the arc log lines.
        /// </summary>
        public TestStatus ModemInitialisedOk { get; private set; }
        public TestStatus GPRSEnabled { get; private set; }
        public TestStatus SIMCardValid { get; private set; }
        public TestStatus SignalStrengthOk { get; private set; }
        public TestStatus NetworkCarrierOk { get; private set; }
        public TestStatus S1000IPAddressValid { get; private set; }
        public TestStatus GPRSDataNetworkAvailable { get; private set; }
        public TestStatus BrireliaAddressConfigured { get; private set; }
        public TestStatus BrireliaAddressResolved { get; private set; }
        public TestStatus BrireliaAddressValid { get; private set; }
        public TestStatus BrireliaPortValid { get; private set; }
        public TestStatus BrireliaConnectedOK { get; private set; }

        /// <summary>
        /// Holds the raw failure code from the last GPRS status; it is written only in
        /// ApplyGPRSStatus.
        /// </summary>
        public byte ModemInitialisationErrorCode { get; set; }
        #endregion

        #region Constructors

        #endregion

        #region Public Methods

        /// <summary>
        /// Only the first connection in ArcConnections is examined.
        /// </summary>
        public void ApplyDomainStatus(S1000Interface.Status.ControllerDomainStatus status)
        {
            if (status != null && status.ArcConnections != null && status.ArcConnections.Count > 0)
            {
                // Only the first usable status after ResetTest decides the connection result; once
                // it is Passed or Failed, later statuses are ignored.
                if (BrireliaConnectedOK == TestStatus.TestInProgress)
                {
                    // An online connection implies that every remote-address check passed, so all
                    // four are set to Passed together.
                    BrireliaConnectedOK = status.ArcConnections[0].Online ? TestStatus.Passed : TestStatus.Failed;
                    if (BrireliaConnectedOK == TestStatus.Passed)
                    {
                        BrireliaAddressConfigured = TestStatus.Passed;
                        BrireliaAddressResolved = TestStatus.Passed;
                        BrireliaAddressValid = TestStatus.Passed;
                        BrireliaPortValid = TestStatus.Passed;
                    }
                    else
                    {
                        // When offline, only the configuration flag can be judged; resolved, valid
                        // and port stay as they were for the log lines to decide.
                        BrireliaAddressConfigured = status.ArcConnections[0].ConfiguredToConnectToBRIRELIA ? TestStatus.Passed : TestStatus.Failed;
                    }
                }
            }
            else
            {
                // A missing status or one without connections fails both checks even if they were
                // already decided.
                BrireliaAddressConfigured = TestStatus.Failed;
                BrireliaConnectedOK = TestStatus.Failed;
            }
        }

        /// <summary>
        /// Returns true when the line changed at least one result. A null logMsg throws at ToLower.
        /// </summary>
        public bool ApplyPuttyLogMessage(string logMsg)
        {
            bool result = false;
            // Lowercasing first makes every later comparison case-insensitive; for example "ARC#1:
            // tcp|Start" becomes the tokens "arc#1: tcp" and "start".
            string[] tokens = logMsg.ToLower().Split('|');

            // Lines without a pipe are ignored and return false.
            if (tokens.Length > 1)
            {
                // Lines whose first field starts with "arc#1:" describe the remote connection; any
                // other line is treated as a modem message.
                if (tokens[0].StartsWith("arc#1:", StringComparison.Ordinal))
                {
                    result = HandleArcMsg(ref tokens);
                }
                else
                {
                    result = HandleGprsMsg(ref tokens);
                 }
            }
            return result;
        }

        private bool HandleArcMsg(ref string[] tokens)
        {
            bool result = false;

            // A start event means the address resolved and the address and port were accepted.
            if (tokens[1] == "start")
            {
                BrireliaAddressResolved = TestStatus.Passed;
                BrireliaAddressValid = TestStatus.Passed;
                BrireliaPortValid = TestStatus.Passed;
                result = true;
            }
            else if (tokens[1] == "terminate" && tokens.Length > 3 && tokens[3].StartsWith("reason#"))
            {
                // Example: "arc#1:x|terminate|y|reason#2" gives the text "2" after the
                // seven-character prefix, so reason 2 marks all three checks Failed. Text that is
                // not a number makes Convert.ToInt16 throw.
                int reason = Convert.ToInt16(tokens[3].Substring(7));
                // There is no default case, so reason values outside 0 to 5 change nothing and
                // return false.
                switch (reason)
                {
                    case 0:
                        BrireliaAddressResolved = TestStatus.Passed;
                        BrireliaAddressValid = TestStatus.Passed;
                        BrireliaPortValid = TestStatus.Passed;
                        result = true;
                        break;
                    // Resolution passed, but address and port are set back to in progress.
                    case 1:
                        BrireliaAddressResolved = TestStatus.Passed;
                        BrireliaAddressValid = TestStatus.TestInProgress;
                        BrireliaPortValid = TestStatus.TestInProgress;
                        result = true;
                        break;
                    case 2:
                        BrireliaAddressResolved = TestStatus.Failed;
                        BrireliaAddressValid = TestStatus.Failed;
                        BrireliaPortValid = TestStatus.Failed;
                        result = true;
                        break;
                    // Unlike 2, 4 and 5, this reason leaves the port check unchanged.
                    case 3:
                        BrireliaAddressResolved = TestStatus.Failed;
                        BrireliaAddressValid = TestStatus.Failed;
                        result = true;
                        break;
                    case 4:
                        BrireliaAddressResolved = TestStatus.Failed;
                        BrireliaAddressValid = TestStatus.Failed;
                        BrireliaPortValid = TestStatus.Failed;
                        result = true;
                       break;
                    case 5:
                        BrireliaAddressResolved = TestStatus.Failed;
                        BrireliaAddressValid = TestStatus.Failed;
                        BrireliaPortValid = TestStatus.Failed;
                        result = true;
                        break;
                   }
            }

            return result;
        }

        /// <summary>
        /// Called only with at least two tokens, so tokens[1] below always exists.
        /// </summary>
        private bool HandleGprsMsg(ref string[] tokens)
        {
            bool result = false;

            if (tokens.Length > 0)
            {
                // Matches on the whole first field, so extra text in that field prevents a match.
                if (tokens[0] == "sim card error")
                {
                    SIMCardValid = TestStatus.Failed;
                    result = true;
                }
                else if (tokens[0] == "auto-operator selection" || tokens[0] == "signal-strength/quality")
                {
                    SIMCardValid = TestStatus.Passed;
                    result = true;
                }
                else if (tokens[0] == "open-socket")
                {
                    // Any of these socket data phases implies the SIM works; other open-socket
                    // phases return false.
                    if (tokens[1].StartsWith("prepare sending data") ||
                        tokens[1].StartsWith("start sending data") ||
                        tokens[1].StartsWith("prepare receive data") ||
                        tokens[1].StartsWith("start receive data"))
                    {
                        SIMCardValid = TestStatus.Passed;
                        result = true;
                    }
                }
            }

            return result;
        }

        public void ApplyGPRSStatus(S1000Interface.Status.GprsPortStatus status)
        {
            if (status != null)
            {
                // A successful modem start also counts as proof of a valid SIM.
                if (status.ModemFailureCode == S1000Interface.GprsPortKnownFailureCode.Success)
                {
                    ModemInitialisedOk = TestStatus.Passed;
                    ModemInitialisationErrorCode = (byte)S1000Interface.GprsPortKnownFailureCode.Success;
                    SIMCardValid = TestStatus.Passed;
                }
                else
                {
                    ModemInitialisedOk = TestStatus.Failed;
                    ModemInitialisationErrorCode = (byte)status.ModemFailureCode;
                    // An invalid or locked SIM fails the SIM check.
                    if (status.ModemFailureCode == S1000Interface.GprsPortKnownFailureCode.ModemInvalidSIM)
                    {
                        SIMCardValid = TestStatus.Failed;
                    }
                    else if (status.ModemFailureCode == S1000Interface.GprsPortKnownFailureCode.SimCardLocked_Report)
                    {
                        SIMCardValid = TestStatus.Failed;
                    }
                    else
                    {
                        // Other failure codes with a byte value above 6 mark the SIM as passed;
                        // codes from 1 to 6, other than the two above, leave it unchanged.
                        if ((byte)status.ModemFailureCode > 6)
                        {
                            SIMCardValid = TestStatus.Passed;
                        }
                    }
                    // Any modem failure also fails the connection check, which then blocks
                    // ApplyDomainStatus from changing it.
                    BrireliaConnectedOK = TestStatus.Failed;
                }

                GPRSEnabled = status.GprsPortEnabled ? TestStatus.Passed : TestStatus.Failed;
                // Only OK and Good signal strengths pass; every other value fails.
                SignalStrengthOk = (status.SignalStrength == S1000Interface.GprsNetworkSignalStrength.OK ||
                                    status.SignalStrength == S1000Interface.GprsNetworkSignalStrength.Good)
                                    ? TestStatus.Passed : TestStatus.Failed;

                // Registration states other than Registered and NotRegistered keep the carrier
                // check in progress, and FinalizeTest will count them.
                if (status.NetworkRegistration == S1000Interface.GprsNetworkRegistration.Registered)
                {
                    NetworkCarrierOk = TestStatus.Passed;
                }
                else if (status.NetworkRegistration == S1000Interface.GprsNetworkRegistration.NotRegistered)
                {
                    NetworkCarrierOk = TestStatus.Failed;
                }
                else
                {
                    NetworkCarrierOk = TestStatus.TestInProgress;
                }

                // Passes only when the reported local IP address is not empty.
                S1000IPAddressValid = !status.LocalIPAddress.IsEmpty() ? TestStatus.Passed : TestStatus.Failed;

                // Any socket status except Closed counts as an available data network.
                GPRSDataNetworkAvailable = (status.ModemSocketStatus != S1000Interface.GprsSocketStatus.Closed) ? TestStatus.Passed : TestStatus.Failed;
            }
            else
            {
                // A null status fails every GPRS-side check but leaves the five remote-address
                // checks untouched.
                ModemInitialisedOk = TestStatus.Failed;
                GPRSEnabled = TestStatus.Failed;
                SIMCardValid = TestStatus.Failed;
                SignalStrengthOk = TestStatus.Failed;
                NetworkCarrierOk = TestStatus.Failed;
                S1000IPAddressValid = TestStatus.Failed;
                GPRSDataNetworkAvailable = TestStatus.Failed;
            }
        }

        public int FinalizeTest()
        {
            int failed = 0;
            // The count covers only checks still in progress, not ones already Failed; for example
            // three undecided checks return 3.
            foreach (TestStatus ts in new[] {
                BrireliaAddressConfigured, BrireliaAddressResolved, BrireliaAddressValid, BrireliaPortValid, BrireliaConnectedOK,
                ModemInitialisedOk, GPRSEnabled, SIMCardValid, SignalStrengthOk, NetworkCarrierOk, S1000IPAddressValid, GPRSDataNetworkAvailable })
            {
                if (ts == TestStatus.TestInProgress)
                {
                    failed++;
                }
            }
            // Every undecided check becomes Failed, so after this call no check reports
            // TestInProgress.
            if (BrireliaAddressConfigured == TestStatus.TestInProgress)
            {
                BrireliaAddressConfigured = TestStatus.Failed;
            }
            if (BrireliaAddressResolved == TestStatus.TestInProgress)
            {
                BrireliaAddressResolved = TestStatus.Failed;
            }
            if (BrireliaAddressValid == TestStatus.TestInProgress)
            {
                BrireliaAddressValid = TestStatus.Failed;
            }
            if (BrireliaPortValid == TestStatus.TestInProgress)
            {
                BrireliaPortValid = TestStatus.Failed;
            }
            if (BrireliaConnectedOK == TestStatus.TestInProgress)
            {
                BrireliaConnectedOK = TestStatus.Failed;
            }
            if (ModemInitialisedOk == TestStatus.TestInProgress)
            {
                ModemInitialisedOk = TestStatus.Failed;
            }
            if (GPRSEnabled == TestStatus.TestInProgress)
            {
                GPRSEnabled = TestStatus.Failed;
            }
            if (SIMCardValid == TestStatus.TestInProgress)
            {
                SIMCardValid = TestStatus.Failed;
            }
            if (SignalStrengthOk == TestStatus.TestInProgress)
            {
                SignalStrengthOk = TestStatus.Failed;
            }
            if (NetworkCarrierOk == TestStatus.TestInProgress)
            {
                NetworkCarrierOk = TestStatus.Failed;
            }
            if (S1000IPAddressValid == TestStatus.TestInProgress)
            {
                S1000IPAddressValid = TestStatus.Failed;
            }
            if (GPRSDataNetworkAvailable == TestStatus.TestInProgress)
            {
                GPRSDataNetworkAvailable = TestStatus.Failed;
            }
            return failed;
        }

        /// <summary>
        /// Must run before a test, because ApplyDomainStatus and FinalizeTest look for
        /// TestInProgress. It does not clear ModemInitialisationErrorCode.
        /// </summary>
        public void ResetTest()
        {
            ModemInitialisedOk = TestStatus.TestInProgress;
            GPRSEnabled = TestStatus.TestInProgress;
            SIMCardValid = TestStatus.TestInProgress;
            SignalStrengthOk = TestStatus.TestInProgress;
            NetworkCarrierOk = TestStatus.TestInProgress;
            S1000IPAddressValid = TestStatus.TestInProgress;
            GPRSDataNetworkAvailable = TestStatus.TestInProgress;

            BrireliaAddressConfigured = TestStatus.TestInProgress;
            BrireliaAddressResolved = TestStatus.TestInProgress;
            BrireliaAddressValid = TestStatus.TestInProgress;
            BrireliaPortValid = TestStatus.TestInProgress;
            BrireliaConnectedOK = TestStatus.TestInProgress;
        }
        #endregion
    }
}
