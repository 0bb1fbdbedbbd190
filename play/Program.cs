// dotnet run --project play [-- [--development] SCENE]: starts at MainMenu, or at SCENE, as a
// player's build, or with --development as a development build (Debug.isDebugBuild), then reads
// commands from standard input, one a line, and ends at the end of input or at Application.Quit.
using System;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;

static class Program
{
    static void Main(string[] args)
    {
        var output = new FoldingWriter(Console.Out);
        Console.SetOut(output);
        Debug.isDebugBuild = args.Contains("--development");
        Host.Start(args.FirstOrDefault(arg => arg != "--development") ?? "MainMenu");
        Console.WriteLine(Host.Commands);
        string line;
        while (!Application.quitRequested && (line = Console.ReadLine()) != null)
        {
            Host.Do(line);
            output.Flush();
        }
        output.Flush();
    }

    /// <summary>Folds a run of the same line into one, with its count.</summary>
    sealed class FoldingWriter : TextWriter
    {
        readonly TextWriter inner;
        string last;
        int count;

        public FoldingWriter(TextWriter inner) { this.inner = inner; }
        public override Encoding Encoding => inner.Encoding;

        public override void WriteLine(string value)
        {
            if (value == last)
            {
                count++;
                return;
            }
            Flush();
            (last, count) = (value, 1);
        }

        public override void Write(char value) => Write(value.ToString());

        public override void Write(string value)
        {
            Flush();
            inner.Write(value);
        }

        public override void Flush()
        {
            if (last != null) inner.WriteLine(count > 1 ? $"{last} (x{count})" : last);
            last = null;
            inner.Flush();
        }
    }
}
