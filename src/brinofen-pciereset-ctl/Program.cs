/*
 * Resets one PCIe slot through two native functions in mxpciereset.dll. Main parses -i (slot
 * index) and optional -t (delay in ms), and only on success passes them to SetModeAction. That
 * method requests the reset and, unless the call returns a negative value, reads the slot status
 * back and prints it.
 */
using System;
using CommandLine;
using CommandLine.Text;
using System.Runtime.InteropServices;
using System.Collections.Generic;

namespace mx_pciereset_ctl
{
    class Program
    {
        [DllImport("mxpciereset.dll", EntryPoint = "GetRESETSlotStatus", CharSet = CharSet.Ansi, SetLastError = true)]
        public static extern Int32 GetRESETSlotStatus(Int32 port);
        [DllImport("mxpciereset.dll", EntryPoint = "SetRESETSlotStatus", CharSet = CharSet.Ansi, SetLastError = true)]
        public static extern Int32 SetRESETSlotStatus(Int32 port, Int32 time);
        public struct Action_Struct
        {
            public Int32 index;
            public Int32 time;
        };
        class Options
        {
            [Option('i', Required = true, HelpText = "-i <#PCIE Reset Slot index> (Start from 0)")]
            public UInt32 RESETSlotIndex { get; set; }

            /// <summary>
            /// When -t is omitted this keeps its default of 0, so the reset is requested with a 0
            /// ms delay.
            /// </summary>
            [Option('t', Required = false, HelpText = "-t <#PCIE Reset Delay time(ms)>")]
            public UInt32 DelayTime { get; set; }

            [Usage(ApplicationAlias = "brinofen-pciereset-ctl")]
            public static IEnumerable<Example> Examples
            {
                get
                {
                    yield return new Example("Reset PCIE slot 1 ", new Options { RESETSlotIndex = 1 });
                    yield return new Example("Reset PCIE slot 1 DelayTime 200ms", new Options { RESETSlotIndex = 1, DelayTime = 200 });
                }
            }
        }
        static void Main(string[] args)
        {
            // If parsing fails, for example because -i is missing, WithParsed does not run and no
            // native call is made.
            Parser.Default.ParseArguments<Options>(args)
              .WithParsed(opts => SetModeAction(opts));
        }
        private static void SetModeAction(Options opts)
        {
            Action_Struct action;

            action.index = (int)opts.RESETSlotIndex;
            action.time = (int)opts.DelayTime;

            // A negative result prints the failure message and returns without reading the status.
            if (SetRESETSlotStatus(action.index, action.time) < 0)
            {
                Console.WriteLine("Failed to reset PCIE slot {0} power status.", action.index);
                return;
            }
            else
            {
                Int32 res = GetRESETSlotStatus(action.index);

                // A negative status prints nothing.
                if (res >= 0)
                {
                    Console.WriteLine("PCIE slot {0} reset status: {1}", action.index, res);
                }
            }
        }

        private static void GetModeAction(Options opts)
        {
            // Only index is set; time keeps the 0 from the default constructor.
            Action_Struct action = new Action_Struct();

            action.index = (int)opts.RESETSlotIndex;
            Int32 res = GetRESETSlotStatus(action.index);
            if (res>=0)
            {
                Console.WriteLine("PCIE slot {0} reset status: {1}", action.index, res);
            }
        }
    }
}
