// Stand-in for the phone's pickers: what a user would choose on the device is asked for as a line
// of text. The host points Ask at its own input; by default it reads the console.
using System;
using System.Threading.Tasks;

namespace Plugin
{
    public static class DeviceInput
    {
        public static Func<string, Task<string>> Ask { get; set; } = question =>
        {
            Console.WriteLine(question);
            return Task.FromResult(Console.ReadLine());
        };

        // The path of a file on this machine, or null when the answer is empty (the user cancelled).
        public static async Task<string> AskForFile(string question)
        {
            var path = (await Ask(question))?.Trim();
            return string.IsNullOrEmpty(path) ? null : System.IO.Path.GetFullPath(path);
        }
    }
}
