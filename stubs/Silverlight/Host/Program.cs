// Stand-in for the Silverlight 2 plug-in in a page: the start. It creates the game's App, does the
// plug-in's part through PluginHost and reads typed commands, one a line, from standard input.
using System;
using System.Globalization;
using System.Windows.Input;
using Silverlight;

namespace Host
{
    public class Program
    {
        private const string Usage = "commands: frames N | keydown KEY | keyup KEY | click NAME | type NAME TEXT | mouse X Y | show | quit";

        public static int Main(string[] args)
        {
            if (args.Length != 1)
            {
                Console.Error.WriteLine("usage: Host ADDRESS  (the address the game was served from, e.g. http://127.0.0.1:8080/TohoTewireisen.xap)");
                return 2;
            }
            PluginHost plugin = new PluginHost(new TohoTewireisen.App(), new Uri(args[0]));
            string line;
            while (plugin.Stopped == null && (line = Console.ReadLine()) != null)
            {
                string[] words = line.Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
                try
                {
                    switch (words.Length == 0 ? "" : words[0])
                    {
                        case "":
                            break;
                        case "frames":
                            plugin.Frames(int.Parse(words[1]));
                            break;
                        case "keydown":
                        case "keyup":
                            plugin.Key((Key)Enum.Parse(typeof(Key), words[1]), words[0] == "keydown");
                            break;
                        case "click":
                            if (!plugin.Click(words[1]))
                            {
                                Console.WriteLine("no enabled button " + words[1] + " is shown");
                            }
                            break;
                        case "type":
                            if (!plugin.Type(words[1], words.Length > 2 ? words[2] : ""))
                            {
                                Console.WriteLine("no text box " + words[1] + " is shown");
                            }
                            break;
                        case "mouse":
                            plugin.Mouse(double.Parse(words[1], CultureInfo.InvariantCulture), double.Parse(words[2], CultureInfo.InvariantCulture));
                            break;
                        case "show":
                            Console.Write(plugin.Show());
                            break;
                        case "quit":
                            plugin.Quit();
                            return 0;
                        default:
                            Console.WriteLine(Usage);
                            break;
                    }
                }
                catch (Exception ex) when (ex is FormatException || ex is ArgumentException || ex is IndexOutOfRangeException)
                {
                    Console.WriteLine(Usage);
                }
            }
            if (plugin.Stopped != null)
            {
                Console.WriteLine("The plug-in stopped: " + plugin.Stopped);
                return 1;
            }
            return 0;
        }
    }
}
