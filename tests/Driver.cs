using System;
using System.IO;
using System.Linq;
using Cytanix.Host;
using Xunit;

// Xamarin.Forms keeps the application, DependencyService and MessagingCenter in static state.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Cytanix.Tests
{
    // Drives the app through the host's own start and commands, as a user at its screen.
    public class Driver
    {
        private readonly StringWriter output = new StringWriter();
        private int seen;

        public Driver()
        {
            GC.Collect();
            GC.WaitForPendingFinalizers();
            Phone = new Phone(output);
            Phone.Start();
        }

        public Phone Phone { get; }

        // Everything printed since the last call.
        public string Said()
        {
            var text = output.ToString();
            var said = text.Substring(seen);
            seen = text.Length;
            return said;
        }

        public string Screen()
        {
            var text = output.ToString();
            return text.Substring(text.LastIndexOf("== ", StringComparison.Ordinal));
        }

        // The number of the first line of the current screen that contains the text.
        public int Line(string text)
        {
            var line = Screen().Split('\n').FirstOrDefault(l => l.Contains(text))
                ?? throw new Xunit.Sdk.XunitException($"No line with '{text}' on the screen:\n{Screen()}");
            return int.Parse(line.Trim().Split(' ')[0]);
        }

        public Driver Do(string command)
        {
            Phone.Execute(command);
            return this;
        }

        public Driver Tap(string text) => Do($"tap {Line(text)}");

        public Driver Type(string text, string value) => Do($"type {Line(text)} {value}");

        public Driver Pick(string text, int index) => Do($"pick {Line(text)} {index}");
    }
}
