/*
 * Serves as a text-command entry point that takes pipe-separated key=value pairs, picks an action
 * from the Function key and returns a "Result=..." style string. AME_Function pulls each argument
 * out with GetValue and routes to doubling a number, echoing the input, a fixed test string, or a
 * serial-port exchange. Uart_Execute reads its port name and baud rate from Config.ini through
 * ReadString, which wraps the Windows profile API.
 */
using System;
using System.IO;
using System.Text;
using System.Runtime.InteropServices;

namespace CommonCsharpInterface
{
    public class CommonCsharpInterface
    {
        [DllImport("kernel32.dll", EntryPoint = "GetPrivateProfileString")]
        public static extern int GetPrivateProfileString(string AppName, string KeyName, string DefaultVal, StringBuilder ReturnVal, int ReturnLen, string FileName);


        public string AME_Function(string sIn)
        {
            string sReturn = "";

            // A missing or unrecognised Function value falls to default, so the input comes back
            // unchanged.
            switch (GetValue(sIn, "Function"))
            {
                case "DoubleInput":
                    sReturn = DoubleInput(GetValue(sIn, "Input"));
                    break;
                case "GetIn":
                    sReturn = sIn;
                    break;
                case "Test":
                    sReturn = @"A=1|B=2|C=3|D=4";
                    break;
                case "Uart_Execute":
                    sReturn = Uart_Execute(GetValue(sIn, "CMD"), GetValue(sIn, "TimeOut"),
                        GetValue(sIn, "Key"), GetValue(sIn, "Include"));
                    break;
                default:
                    sReturn = sIn;
                    break;
            }
            return sReturn;

        }
        /// <summary>
        /// Returns the trimmed value of the first pair whose trimmed key equals sKey exactly, or ""
        /// if none matches; e.g. "Function=DoubleInput|Input=21" with "Input" gives "21".
        /// </summary>
        private string GetValue(string sSrc,string sKey)
        {

            string[] Pairs = sSrc.Split('|');
            foreach (string sText in Pairs)
            {
                // Splitting into at most two parts keeps any further '=' inside the value.
                string[] KeyValue = sText.Split(new char[] { '=' }, 2);
                if (KeyValue[0].Trim() == sKey)
                {
                    return KeyValue[1].Trim();
                }
            }
            return "";

        }
     
        private string DoubleInput(string sInput)
        {
            // A non-numeric or empty input makes Convert.ToInt32 throw FormatException; "21"
            // yields "Result=42".
            int iInput = Convert.ToInt32(sInput);

            return "Result="+(iInput * 2) ;
        }

        public string Uart_Execute(string sCMD,string sTimeOut,string sKey,string sInclude)
        {
            // Without the file or key, the defaults COM10 and 921600 are used.
            string comPort = ReadString("Config.ini", "UART", "Com_port", "COM10") ;
            int baudRate = Convert.ToInt32(ReadString("Config.ini", "UART", "BaudRate", "921600")) ;
            string sReturn; 
            using (System.IO.Ports.SerialPort serialPort1 = new System.IO.Ports.SerialPort(comPort, baudRate))
            {
                serialPort1.ReadTimeout = 5000;
                if (serialPort1.IsOpen) serialPort1.Close();
                serialPort1.Open();
                // Clearing both buffers keeps stale bytes from an earlier exchange out of the
                // match.
                serialPort1.DiscardInBuffer();
                serialPort1.DiscardOutBuffer();
                string sRead = "";
                bool IsReceiveKey = false;
                serialPort1.Write(sCMD + "\n");
                // Polls every 100 ms for TimeOut/100 rounds, so "1000" gives ten polls and
                // anything under "100" gives none and fails. Text accumulates across polls, so a
                // Key split between reads still matches.
                for (int i = 0; i < Convert.ToInt32(sTimeOut) / 100; i++)
                {
                    System.Threading.Thread.Sleep(100);
                    sRead = sRead + serialPort1.ReadExisting();
                    if (sRead.Contains(sKey))
                    {
                        IsReceiveKey = true;
                        break;
                    }
                }

                // PASS needs both the Key and the Include text somewhere in the collected output.
                if (IsReceiveKey)
                {
                    if (sRead.Contains(sInclude))
                    {
                        sReturn = @"Result=PASS";
                    }
                    else
                    {
                        sReturn = @"Result=FAIL";
                    }
                }
                else
                {
                    sReturn = @"Result=FAIL";
                }
            }
            return sReturn;
        }

        private void Writelog(string slog)
        {
            // The log file is named relative to the current working directory.
            File.AppendAllText(@"log", DateTime.Now.ToString("yyyyMMdd-HHmmss.fff") + ": " + slog + "\r\n");

        }

        public static string ReadString(string FileName, string AppName, string  KeyName, string DefaultValue)
        {
            StringBuilder sb = new StringBuilder(new string(' ', 256));
            if (Path.IsPathRooted(FileName))
            {
                 GetPrivateProfileString(AppName, KeyName, DefaultValue, sb, 255, FileName);
            }
            else
            {
                 // Relative names are resolved against the current working directory, not the
                 // assembly location.
                 GetPrivateProfileString(AppName, KeyName, DefaultValue, sb, 255, Environment.CurrentDirectory + @"\" + FileName);
            }
            return sb.ToString().Trim();
        }
    }
}
