using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Text;

using StringComparison = System.StringComparison;

namespace Delta.Utilities.Helpers
{
    /// <summary>Log class. Allows to write into an automatic archived log file, or into the console.</summary>
    public class Log : IDisposable
    {
        #region Variables
        /// <summary>Default encoding type. Is only used when text gets written.</summary>
        private static readonly System.Text.Encoding TextFormat = Encoding.UTF8; // Same as Notepad encoding.
        /// <summary>If we need to write to the log we must LOCK this object first. This is the ACCESS_LOCK object, to prevent file writing conflicts to the same log file.</summary>
        public static Object FileWriteLockObject = new Object();
        /// <summary>Time stamp of the last warning or debug warning sound triggered. Used to trigger those messages a maximum of one per time to prevent spamming.</summary>
        public static long LastWarningTime = -10;
        /// <summary>Last message displayed as warning. Used to not spamm the sound twice for the same message.</summary>
        public static string LastWarningMessage = "";

        /// <summary>When application crashes or gets closed the log will be displayed, if this flag is set.</summary>
        public static bool ShowLogOnExit = false;
        /// <summary>Log level 0 = Show nothing. 1 = Show errors only. 2 = Show warnings. 3 = Show everything (+debug). Category is defined of what it will appear for. E.g. merge is only displayed for merge level 2 or higher.</summary>
        private static int[] maxLogLevelShown = new int[13];
        /// <summary>Program name used in the generated log file, to allow storing logs from specific programs (e.g. Infinity, Delta launcher). This should be set by each application. Changing this variable will write an archive log off the old name and start a new log file (as if the software got restarted).</summary>
        private static string programName = "HeroesOfSoulCraft";
        /// <summary>Taken from files.log to get information for log header.</summary>
        internal static string loadedModules = "None";
        /// <summary>(optional) extra hardware info such as number of multicore processors, etc.:</summary>
        internal static string ExtraHardwareInfo = "";
        /// <summary>True if the log file may be created and written to.</summary>
        private bool logFileCreatable;
        /// <summary>Own implementation to deal with the overflow problem.</summary>
        internal static BaseTimeSource logTimer = null;
        /// <summary>File to write log contents to.</summary>
        private StreamWriter logFile = null;
        /// <summary>Start time of application.</summary>
        private static DateTime applicationStartTime;
        /// <summary>Current Log instance used internally. May be changed at any time internally.</summary>
        private static Log currentLogInstance = null;
        /// <summary>Records the last 10 'Log.WriteToConsole()' calls to prevent too much console spamming causing TestDriven.NET and Visual-Studio freezes.</summary>
        private static Queue<long> lastConsoleWriteTimes = new Queue<long>(10);
        /// <summary>Last message that got discarded due to too much consol writing (will be displayed at least on every...)</summary>
        private static string lastDiscardedConsoleMessage = "";
        #endregion

        #region Properties
        /// <summary>Program name used in the generated log file, to allow storing logs from specific programs (e.g. Infinity, Delta launcher). This should be set by each application.</summary>
        public static string ProgramName
        {
            get { return programName; }
            set
            {
                if (string.IsNullOrEmpty(value))
                {
                    throw new ArgumentNullException("Invalid ProgramName for the log filename, please set a valid program name!");
                }
                else if (programName != value)
                {
                    // Close the current log file if it exisited.
                    if ((currentLogInstance != null) && (currentLogInstance.logFile != null))
                    {
                        if (currentLogInstance.logFile.BaseStream != null)
                        {
                            currentLogInstance.logFile.Close();
                        }
                        currentLogInstance.logFile = null;
                    }

                    // Set new name and archive the log (now with a newly created log file name).
                    programName = value;
                    if (currentLogInstance != null)
                    {
                        currentLogInstance.ArchiveLogFile();
                    }
                }
            }
        }

        /// <summary>True if the log is currently writing to a file, false otherwise.</summary>
        private bool isLogFileCreatable { set { logFileCreatable = value; } }

        /// <summary>Returns current log instance if any, otherwise creates a new log instance.</summary>
        private static Log Instance
        {
            get { return (currentLogInstance ?? (currentLogInstance = new Log())); }
        }
        #endregion

        #region Estructors
        /// <summary>Static constructor for storing initial start up time static variable.</summary>
        static Log()
        {
            // Remember time of application start up, to calculate elapsed time since start.
            try
            {
                applicationStartTime = DateTime.Now;
            }
            catch { }


            // Default to showing level 1 messages only:
            SetLogLevelAll(1);
        }

        /// <summary>Instantiates the object and writes into a log file on the desktop.</summary>
        public Log()
        {
            // Generate a new timer if none exists.
            if (logTimer == null)
            {
                logTimer = new StopwatchTimeSource();
            }

            // Create log file on creation.
            isLogFileCreatable = true;
            currentLogInstance = this;
            ArchiveLogFile();
        }
        #endregion


        #region Deconstructor and Statics
        /// <summary>Disposes the object, if it is not disposed.</summary>
        public void Dispose()
        {
            Close();
        }
        /// <summary>Closes the log and writes out the last discarded console message, if any.</summary>
        internal static void Close()
        {
            // Display unwritten messages we have discarded before...
            if (!string.IsNullOrEmpty(lastDiscardedConsoleMessage))
            {
                System.Console.WriteLine(lastDiscardedConsoleMessage);
                lastDiscardedConsoleMessage = "";
            }
        }
        /// <summary>Sets log level of every category to same level.</summary>
        /// <param name="maxLevel">Log level to use for every category. 0 would disable displaying messages in every case, 1 errors only, 2 warnings, 3 everything + debug.</param>
        public static void SetLogLevelAll(int maxLevel)
        {
            for (int i = 0; i < maxLogLevelShown.Length; i++)
            {
                maxLogLevelShown[i] = maxLevel;
            }
        }
        /// <summary>Writes a neutral info message to the default category (for UI). Use this for all in-game or debug messages.</summary>
        public static void Info(string message)
        {
            Instance.WriteInfo(LogCategory.General, 1, message);
        }
        /// <summary>Writes a neutral info message (for UI).</summary>
        public static void Info(LogCategory category, int level, string message)
        {
            if (level > maxLogLevelShown[(int)category])
            {
                return;
            }

            // Write info to log file.
            Instance.WriteInfo(category, level, message);
        }
        /// <summary>Writes a neutral info message at the log level of the priority.</summary>
        public static void Info(LogCategory category, LogPriority priority, string message)
        {
            Info(category, (int)priority, message);
        }
        /// <summary>Writes a warning message.</summary>
        public static void Warning(string message)
        {
            Profiler.BeginProfile(ProfileTickType.LogSpamming);
            Warning(LogCategory.General, 1, message, true);
            Profiler.EndProfile(ProfileTickType.LogSpamming);
        }
        /// <summary>Writes a warning message.</summary>
        public static void Warning(LogCategory category, int level, string message, bool showStackTrace = false)
        {
            if (level > maxLogLevelShown[(int)category])
            {
                return;
            }

            // The current time of the warning:
            if ((logTimer != null) && (!string.IsNullOrEmpty(message)))
            {
                LastWarningTime = logTimer.ElapsedMilliseconds;
                LastWarningMessage = StringHelper.SplitMultiLineText(message)[0];
            }

            // Classic warning message:
            Instance.WriteWarning(category, level, message, showStackTrace);
        }
        /// <summary>Archives the log file. Log files are not written on this platform, so there is nothing to archive.</summary>
        public void ArchiveLogFile()
        {
        }

        /// <summary>Writes debug, warning, or info messages to the log file. Log files are not written on this platform.</summary>
        private void ToFile(string message)
        {
        }

        /// <summary>Writes the message to console (or file log in release compilations)</summary>
        private static void ToConsole(string message)
        {
            // Do not display too many messages shortly after each other (for too much warning spamming).
            if ((logTimer != null) && (logTimer.ElapsedMilliseconds > 0))
            {
                long currentTime = logTimer.ElapsedMilliseconds;

                // Limit to maximum of: Save last 10 output times to not spamm too much.
                if (lastConsoleWriteTimes.Count == 10)
                {
                    // Must check for messages that have been written in a short amount of times.
                    long previousWriteTime = lastConsoleWriteTimes.Peek();
                    if (currentTime - previousWriteTime < 1000)
                    {
                        lastDiscardedConsoleMessage = message;
                        return;
                    }
                    lastConsoleWriteTimes.Dequeue();
                }

                // Add to list:
                lastConsoleWriteTimes.Enqueue(currentTime);
                lastDiscardedConsoleMessage = "";
            }

            // Write to the Android log with a matching priority.
            if (message.Contains("Error: ") || message.Contains("Fatal error,"))
            {
                Android.Util.Log.Error("Delta", message);
            }
            else if (message.Contains("Warning: "))
            {
                Android.Util.Log.Warn("Delta", message);
            }
            else if (message.Contains("Test"))
            {
                Android.Util.Log.Debug("Delta", message);
            }
            else
            {
                Android.Util.Log.Info("Delta", message);
            }
        }

        /// <summary>Formats message by adding elapsed time, category and level to it.</summary>
        private static string FormatMessage(LogCategory category, int level, string rawMessage)
        {
            // Build complete log string.
            StringBuilder messageBuilder = new StringBuilder();
            messageBuilder.Append("[");
            messageBuilder.Append(category.ToString());
            messageBuilder.Append("(");
            messageBuilder.Append(level);
            messageBuilder.Append(")] ");
            messageBuilder.Append(rawMessage);
            rawMessage = messageBuilder.ToString();

            // Add elapsed log time if a timer exists.
            if (logTimer != null)
            {
                rawMessage = logTimer.ToTimeString(' ', rawMessage);
            }

            return (rawMessage);
        }

        /// <summary>Writes a neutral info message.</summary>
        private void WriteInfo(LogCategory category, int level, string message)
        {
            // Only write of there is a message.
            if (message == null)
            {
                return;
            }

            // Format with category and log level + time:
            string formattedMessage = FormatMessage(category, level, message);

            // Write into the log file and console.
            ToConsole(formattedMessage);
            ToFile(formattedMessage);
        }
        
        /// <summary>Writes a warning message.</summary>
        private void WriteWarning(LogCategory category, int level, string message, bool showStackTrace)
        {
            // Split message lines for stack trace data
            string[] stackTraceLines = StringHelper.SplitMultiLineText(message);
            message = "";

            // Clean up stack trace lines contained in the message.
            bool hasStackTrace = false;
            foreach (string stackTraceData in stackTraceLines)
            {
                if (stackTraceData.Trim().StartsWith("at "))
                {
                    // Skip ugly test driven entries.
                    if (!StringHelper.Contains(stackTraceData, new string[] { "System.RuntimeMethodHandle", "System.Reflection", "TestDriven", "System.Threading", "System.AppDomain",
                                                                              "System.Activator", "System.Runtime", "Delta.Utilities.Testing", "Microsoft.VisualStudio.HostingProcess" }))
                    {
                        // Reformat clickable position data:
                        string reformattedData = stackTraceData.Trim();
                        string[] sourceHelperLines = StringHelper.Split(reformattedData.Replace("at ", ""), " in ");
                        if (sourceHelperLines.Length == 2)
                        {
                            // Remove the "line" in the middle:
                            string[] splitLines = StringHelper.Split(sourceHelperLines[1], ":line ");
                            if (splitLines.Length == 2)
                            {
                                // Make the log output clickable:
                                reformattedData = splitLines[0] + "(" + splitLines[1] + ",1): at " + sourceHelperLines[0];           
                            }
                        }

                        // Add name results to message.
                        message += (message.Length > 0 ? "\n" : "") + "\t" + reformattedData;
                        hasStackTrace = true;
                    }
                }
                else
                {
                    // Add normal data to message.
                    message += (message.Length > 0 ? "\n" : "") + stackTraceData;
                }
            }

            // Check if message has no manual stack trace but we require one?
            if ((!hasStackTrace) & (showStackTrace))
            {
                // Add .NET stack trace data.
                StackTrace trace = new StackTrace(true);
                StackFrame[] traceData = trace.GetFrames();
                int count = 0;
                string stackTraceOutput = "";
                foreach (StackFrame frame in traceData)
                {
                    count++;
                    if (count <= 2)
                    {
                        // Skip the Log.Warning calls here.
                        continue;
                    }
                    if (count > 7)
                    {
                        break;
                    }

                    // Describe the method:
                    MethodBase method = frame.GetMethod();

                    // Do not output super long lines of internal calls.
                    if (StringHelper.Contains(method.DeclaringType.FullName, new string[] { "System.RuntimeMethodHandle", "System.Reflection", "TestDriven", "System.Threading", "System.AppDomain", "System.Activator", "System.Runtime", "Delta.Utilities.Testing", "Microsoft.VisualStudio.HostingProcess"}))
                    {
                        // Irrelevant internal call.
                        continue;
                    }
                    // Format parameter data:
                    string parameterData = "";
                    ParameterInfo[] parameterList = method.GetParameters();
                    foreach (ParameterInfo parameter in parameterList)
                    {
                        parameterData += (parameterData.Length > 0 ? ", " : "") + parameter.ParameterType + " " + parameter.Name;
                    }

                    // Describe the source position, if known:
                    string sourcePosition = frame.GetFileName() + "(" + frame.GetFileLineNumber() + "," + frame.GetFileColumnNumber() + "): ";
                    if (sourcePosition == "(0,0): ")
                    {
                        sourcePosition = "";
                    }

                    // Add trace information:
                    stackTraceOutput += "\t" + sourcePosition + "at " + method.DeclaringType + "." + method.Name + "(" + parameterData + ")\n";
                }
                
                // Add to message:
                if (!string.IsNullOrEmpty(stackTraceOutput))
                {
                    message += "\n" + stackTraceOutput;
                }
            }

            // Compile message with log time:
            string formattedMessage = FormatMessage(category, level, "Warning: " + message);

            // Write into the log file and console.
            ToConsole(formattedMessage);
            ToFile(formattedMessage);
        }
        #endregion
    }
}
