using System;
using System.Linq;


#if !CafeAndroid && !HTML

#if FNA
using TelraNix.Bastille;
using TelraNix.Bastille.LevelData;
#endif


#endif
using System.Diagnostics;
using System.IO;

namespace TelraNix.Bastille
{
    static class Program
    {
        static Program()
        {
            string filename = GetPathOfAssembly(System.Reflection.Assembly.GetExecutingAssembly());
            if (!string.IsNullOrWhiteSpace(filename))
            {
                string path = Path.GetDirectoryName(filename);
                Directory.SetCurrentDirectory(path);
            }
        }

        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            var debugLog = new TextWriterTraceListener(File.CreateText(Path.GetTempPath() + @"EscapeGoat_DebugLog.txt"));
            Trace.Listeners.Add(debugLog);

            try
            {
                using (BastilleGame game = new BastilleGame())
                {
                    game.Run();
                }
                Environment.Exit(0);
            }
            catch (Exception ex)
            {
                using (CrashDebugGame game = new CrashDebugGame(ex))
                {
                    game.Run();
                }
                Environment.Exit(1);
            }
        }

        private static string GetPathOfAssembly(System.Reflection.Assembly assembly)
        {
            var uri = new Uri(assembly.CodeBase);
            string path = uri.LocalPath;
            if (string.IsNullOrWhiteSpace(path))
            {
                path = assembly.Location;
            }
            path = path.Replace('/', Path.DirectorySeparatorChar);
            return path;
        }

        private static void CopyDependency(string sourceDir, string sourcePattern, string destDir)
        {
            if (!Directory.Exists(sourceDir))
            {
                throw new InvalidOperationException(string.Format("Looked for dependency source directory '{0}' but it does not exist!", sourceDir));
            }

            string fqSource = Path.GetFullPath(sourceDir);

            foreach (string sourceFilename in Directory.GetFiles(sourceDir, sourcePattern, SearchOption.AllDirectories))
            {
                string file = Path.GetFileName(sourceFilename);
                string subdir = Path.GetFullPath(Path.GetDirectoryName(sourceFilename)).Replace(fqSource, "");
                if (subdir.StartsWith(Path.DirectorySeparatorChar + ""))
                {
                    subdir = subdir.Substring(1);
                }
                string fqDestDir = Path.Combine(destDir, subdir);
                string destFilename = Path.Combine(fqDestDir, file);
                Console.WriteLine(Path.Combine(subdir, file));
                if (!Directory.Exists(fqDestDir))
                {
                    Directory.CreateDirectory(fqDestDir);
                }
                File.Copy(sourceFilename, destFilename, overwrite: true);
            }
        }

        private static void CopySDL2Dependencies()
        {
            try
            {
                string exe = GetPathOfAssembly(System.Reflection.Assembly.GetExecutingAssembly());
                string output = Path.GetDirectoryName(exe);
                string exeDir = Path.GetFileName(output);
                string slnDir = Path.GetFullPath(Path.Combine(output, "..", "..", "..", ".."));
                string depsDir = Path.Combine(slnDir, "ThirdParty");

                if (Environment.OSVersion.Platform == PlatformID.Win32NT)
                {
                    Console.WriteLine("Copying SDL2 DLLs...");
                    CopyDependency(Path.Combine(depsDir, "SDL2"), "*.dll", output);
                    CopyDependency(Path.Combine(depsDir, "OpenAL"), "*.dll", output);

                    Console.WriteLine("Copying content from Windows XNA build...");
                    string xnaOutputDir = Path.Combine(slnDir, "Bastille", "Bastille", "bin", "x86", exeDir);
                    CopyDependency(Path.Combine(xnaOutputDir, "Content"), "*.*", Path.Combine(output, "Content"));
                }

                Console.WriteLine("Copying shaders...");
                string shaderDir = Path.Combine(slnDir, "Unix", "MGFX");
                CopyDependency(shaderDir, "*.fxg", Path.Combine(output, "Content"));

                Console.WriteLine("Yay, files!");
            }
            catch (Exception ex)
            {
                Console.WriteLine("Dependency copying failed: {0}", ex);
            }
        }
    }
}
