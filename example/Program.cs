// The library's one short example: a text chat between two processes through a relay server.
//   dotnet run --project example -- <ws-url> <address> listen|call
// Prints every call event, sends each line read from standard input as a message, and exits on
// CallEnded, on a failed call, or at the end of the input.
using System;
using System.Collections.Concurrent;
using System.Threading;
using Braterel.Awrtc.Native;

namespace Braterel.Awrtc.Example
{
    public static class Program
    {
        static bool sInCall;
        static bool sDone;

        public static int Main(string[] args)
        {
            if (args.Length != 3 || (args[2] != "listen" && args[2] != "call"))
            {
                Console.Error.WriteLine("usage: dotnet run --project example -- <ws-url> <address> listen|call");
                return 1;
            }

            // Lines are read on a background thread; the call is only used on the main thread.
            var lines = new ConcurrentQueue<string>();
            var inputEnded = new ManualResetEventSlim(false);
            var reader = new Thread(() =>
            {
                string line;
                while ((line = Console.ReadLine()) != null)
                {
                    lines.Enqueue(line);
                }
                inputEnded.Set();
            });
            reader.IsBackground = true;

            var factory = new NativeAwrtcFactory();
            var config = new NetworkConfig();
            config.SignalingUrl = args[0];
            ICall call = factory.CreateCall(config);
            call.CallEvent += OnCallEvent;
            // Text only: no camera or microphone.
            call.Configure(MediaConfig.DefaultOff);
            if (args[2] == "listen")
            {
                call.Listen(args[1]);
            }
            else
            {
                call.Call(args[1]);
            }
            reader.Start();

            while (sDone == false)
            {
                call.Update();
                // Read before the queue is emptied, so no line is left behind at the end.
                bool ended = inputEnded.IsSet;
                string text;
                while (sInCall && lines.TryDequeue(out text))
                {
                    call.Send(text);
                }
                if (ended && lines.IsEmpty)
                {
                    break;
                }
                Thread.Sleep(15);
            }
            call.Update();
            call.Dispose();
            factory.Dispose();
            return 0;
        }

        static void OnCallEvent(object sender, CallEventArgs args)
        {
            string text = "";
            if (args is MessageEventArgs message)
            {
                text = ": " + message.Content;
            }
            else if (args is ErrorEventArgs error && error.ErrorMessage != null)
            {
                text = ": " + error.ErrorMessage;
            }
            Console.WriteLine(args.Type + text);

            if (args.Type == CallEventType.CallAccepted)
            {
                sInCall = true;
            }
            else if (args.Type == CallEventType.CallEnded || args is ErrorEventArgs)
            {
                sDone = true;
            }
        }
    }
}
