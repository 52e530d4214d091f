// Stand-in for a flight simulator's program: copied into a simulator folder as fsx.exe or
// Prepar3D.exe, it appends the time and its own name to simulator.log beside it when started.
// Its file version is FSX's (10.0.61472.0), which searchapplication.getSimVersion reads.
using System;
using System.IO;
using System.Reflection;

class Program {
    static void Main() {
        string exe = Assembly.GetExecutingAssembly().Location;
        File.AppendAllText(Path.Combine(Path.GetDirectoryName(exe), "simulator.log"), DateTime.Now + " " + Path.GetFileName(exe) + Environment.NewLine);
    }
}
