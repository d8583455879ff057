// Stand-in for the phone's head project: starts the app and reads the screen's commands on stdin.
using System;

namespace Cytanix.Host
{
    public static class Program
    {
        public static void Main()
        {
            var phone = new Phone(Console.Out);
            phone.Start();
            string line;
            while ((line = Console.ReadLine()) != null && phone.Execute(line))
            {
            }
        }
    }
}
