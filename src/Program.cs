using System;
using System.Diagnostics;
using System.Threading;
using System.IO;
using PerCederberg.Grammatica.Runtime;
using Microsoft.Win32; // For the Registry
using System.Xml;
using System.Collections.Generic; // So I can use Dictionaries, and other stuff
using System.Globalization;

namespace Advanced_Tweak_Parser
{
    /// <summary>
    /// Runs a mod script against the game's XML data files, then launches the game and restores
    /// every file it opened once the game exits. All state is static and shared across the whole
    /// script run.
    /// </summary>
    class Program
    {
        /// <summary>
        /// Maps each shortcut name to its replacement text. A later set of the same name overwrites
        /// the earlier one, and replacement is plain substring Replace, applied in dictionary
        /// order.
        /// </summary>
        private static Dictionary<string, string> QuickSet = new Dictionary<string, string>();
        /// <summary>
        /// Every data file opened in this run, in open order. Each entry has a ".atwkxml" copy next
        /// to it that is copied back after the game exits. A file opened twice is listed, and
        /// backed up, once.
        /// </summary>
        private static List<string> FileList = new List<string>();
        /// <summary>
        /// The currently open data file. Edit, get and save steps all read it, so a script that
        /// uses them before any open step hits a null reference.
        /// </summary>
        private static XmlDocument Document = null;
        private static string W4InstallDir;
        private static string W4DataDir;
        /// <summary>
        /// Path of the currently open file, used by the save steps. It is set before the existence
        /// check, so a missing file still changes the save target.
        /// </summary>
        private static string Loc;
        private static ProcessStartInfo W4GameInfo = null;
        private static XmlWriterSettings xws = new XmlWriterSettings();
        /// <summary>
        /// Element picked by the last select step. Variable edits look up child elements under it.
        /// It stays null if the select matched nothing.
        /// </summary>
        private static XmlNode Node = null;

        [STAThread]
        static void Main(string[] args)
        {
            Console.WriteLine(string.Join(" ", args));
            // OpenSubKey returns null when the key is absent, and then the next line throws before
            // any script is read.
            RegistryKey W4InstallKey = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\CODEMASTERS\Worms 4 Mayhem");
            W4InstallDir = W4InstallKey.GetValue("InstallDir").ToString();
            W4DataDir = W4InstallDir + @"\data\";
            W4GameInfo = new ProcessStartInfo();

            xws.NewLineHandling = NewLineHandling.None;
            Console.BufferHeight = 4096; // For debugging, to get all of the lines, and view them at a speed
            // With no argument, the script is taken as Mod.atwk in the current working directory,
            // not the executable's folder.
            if (args.Length == 0) // If no doubleclicked Arguments opened the child process
            {
                args = new string[] {
                    Directory.GetCurrentDirectory() + @"\Mod.atwk"
                };
            }
            Console.WriteLine(args[0]);
            // Waits for Enter before parsing, so the chosen script path can be checked first.
            Console.ReadLine();

            // This is always true after the defaulting above. It is kept as a guard.
            if (args.Length > 0)
            {
                // Any exception ends the script run right there. Files already opened keep their
                // edits, the game is not started, and the backups are not copied back.
                try
                {
                    Parse(args[0]);
                }
                catch (Exception exception)
                {
                    Console.WriteLine(exception.Message);
                    Console.ReadLine();
                }
            }
        }

        /// <summary>
        /// The base gets a trailing separator, so a sibling folder such as "data2" does not pass as
        /// inside "data". Example: base C:\G\data\ accepts C:\G\data\a.xml but rejects
        /// C:\G\data2\a.xml. The check ignores case, matching Windows paths.
        /// </summary>
        private static bool IsInsideFolder(string path, string baseDir)
        {
            string fullBase = Path.GetFullPath(baseDir);
            if (!fullBase.EndsWith(Path.DirectorySeparatorChar.ToString()))
            {
                fullBase += Path.DirectorySeparatorChar;
            }
            return Path.GetFullPath(path).StartsWith(fullBase, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Returns {value, Type}, trying int, then float, then bool. Text that is none of these
        /// gives {null, null}. "5" is an int, so "5" and "5.0" differ in type, and arithmetic
        /// between them is skipped. Floats take '.' as the decimal separator in every culture.
        /// </summary>
        private static object[] GetValueType(string input)
        {
            if (int.TryParse(input, out int i))
            {
                return new object[] { i, typeof(int) };
            }
            else if (float.TryParse(input, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out float f))
            {
                return new object[] { f, typeof(float) };
            }
            else if (bool.TryParse(input, out bool b))
            {
                return new object[] { b, typeof(bool) };
            }
            else
            {
                return new object[2];
            }
        }

        /* We do our own parsing of the ATF Format, as the usual process is a bit...hard, for
         * modders with low experience, and so forth.
         */
        private static void Parse(string ATFile)
        {
            // The whole script is read into memory and parsed once. The root node's children are
            // then walked as a flat token list.
            Parser Parser = new AdvancedTweakParser(new StringReader(File.ReadAllText(ATFile)));
            Node RootNode = Parser.Parse();
            for (int CurrentNode = 0; CurrentNode < RootNode.Count; CurrentNode++)
            {
                Token CurrentToken = null, FollowingNode = null;
                string[] SeperatedVariables = null;
                string RequestedNode = null;
                // The following token is looked up so an edit step can tell whether it is the
                // last one of its run of edits.
                CurrentToken = (Token)RootNode[CurrentNode];
                FollowingNode = CurrentNode != RootNode.Count - 1 ? (Token)RootNode[CurrentNode + 1] : null;
                RequestedNode = CurrentToken.Image;

                switch (CurrentToken.Id)
                {
                    // These token kinds are accepted by the grammar but do nothing here.
                    case (int)AdvancedTweakConstants.COMMENT: break;
                    case (int)AdvancedTweakConstants.DELETE: break;
                    case (int)AdvancedTweakConstants.CLONE: break;
                    case (int)AdvancedTweakConstants.SWAP: break;
                    case (int)AdvancedTweakConstants.ASSIGNMENT:
                        // [0] = Variable; [1] = Operator; [2] = Value;
                        SeperatedVariables = RequestedNode.Split(new char[] { ' ' }, 3);
                        foreach (string Quickset in QuickSet.Keys)
                        {
                            SeperatedVariables[0] = SeperatedVariables[0].Replace(Quickset, QuickSet[Quickset]);
                        }
                        // Looks up the first child element of the selected node with this name. If
                        // none exists, XMLVar is null and the next line throws.
                        XmlNode XMLVar = Node[SeperatedVariables[0]];
                        object[] ObjectData = GetValueType(XMLVar.InnerText);
                        object[] ObjectData2 = GetValueType(SeperatedVariables[2]);
                        switch (SeperatedVariables[1])
                        {
                            case "=": XMLVar.InnerText = SeperatedVariables[2]; break;
                            case "+=":
                                // Type objects are compared by reference. Two non-numeric texts
                                // both give null and count as equal, and then the switch below
                                // matches no case, so the value is left as it is.
                                if (ObjectData[1] == ObjectData2[1]) // If the objects are the same type.
                                {
                                    switch (((Type)ObjectData[1])?.Name)
                                    {
                                        case "Int32":
                                            // Always true once both types are Int32.
                                            if (((Type)ObjectData2[1]).Name != "Single")
                                            {
                                                int o = (int)ObjectData[0];
                                                int v = (int)ObjectData2[0];
                                                // Unchecked int addition wraps on overflow. Example:
                                                // 2147483647 + 1 gives -2147483648.
                                                XMLVar.InnerText = (o + v).ToString();
                                            }
                                            break;
                                        case "Single":
                                            float c = (float)ObjectData[0];
                                            float m = (float)ObjectData2[0];
                                            // Float results are written with '.' whatever the culture.
                                            XMLVar.InnerText = (c + m).ToString(CultureInfo.InvariantCulture); break;
                                    }
                                }
                                break;
                            case "-=":
                                if (ObjectData[1] == ObjectData2[1]) // If the objects are the same type.
                                {
                                    switch (((Type)ObjectData[1])?.Name)
                                    {
                                        case "Int32":
                                            if (((Type)ObjectData2[1]).Name != "Single")
                                            {
                                                int o = (int)ObjectData[0];
                                                int v = (int)ObjectData2[0];
                                                XMLVar.InnerText = (o - v).ToString();
                                            }
                                            break;
                                        case "Single":
                                            float c = (float)ObjectData[0];
                                            float m = (float)ObjectData2[0];
                                            XMLVar.InnerText = (c - m).ToString(CultureInfo.InvariantCulture); break;
                                    }
                                }
                                break;
                            case "*=":
                                if (ObjectData[1] == ObjectData2[1]) // If the objects are the same type.
                                {
                                    switch (((Type)ObjectData[1])?.Name)
                                    {
                                        case "Int32":
                                            if (((Type)ObjectData2[1]).Name != "Single")
                                            {
                                                int o = (int)ObjectData[0];
                                                int v = (int)ObjectData2[0];
                                                XMLVar.InnerText = (o * v).ToString();
                                            }
                                            break;
                                        case "Single":
                                            float c = (float)ObjectData[0];
                                            float m = (float)ObjectData2[0];
                                            XMLVar.InnerText = (c * m).ToString(CultureInfo.InvariantCulture); break;
                                    }
                                }
                                break;
                        }

                        // Saves only at the last edit before a step that is not an edit, or at the
                        // end of the script, so a run of edits to one file is written once. Without
                        // this save, the edits are lost when the next open step replaces Document.
                        if (FollowingNode == null || (FollowingNode.Id != (int)AdvancedTweakConstants.ASSIGNMENT && FollowingNode.Id != (int)AdvancedTweakConstants.DIRECT_EDIT_VALUE))
                        {
                            Document.PreserveWhitespace = false;
                            using (XmlWriter Writer = XmlWriter.Create(Loc, xws))
                            {
                                Document.Save(Writer);
                            }
                        }
                        break;
                    case (int)AdvancedTweakConstants.CONTAINS: break;
                    case (int)AdvancedTweakConstants.CHILDREN:
                        SeperatedVariables = RequestedNode.Split(new char[] { ' ' }, 2);
                        // Throws on a missing or empty argument. A leading '@' lists children of
                        // every element with that name; otherwise it lists children of the element
                        // with that id.
                        if (SeperatedVariables[1][0] == '@') // If it's referencing a type.
                        {
                            SeperatedVariables[1] = SeperatedVariables[1].Substring(1);
                            Console.WriteLine("<{0}>", SeperatedVariables[1]);
                            List<string> AttributeListing = new List<string>();
                            // The argument is pasted into the XPath unescaped, so names with XPath
                            // syntax change the query or make it throw.
                            foreach (XmlNode Child in Document.SelectNodes("//" + SeperatedVariables[1] + "/*"))
                            {
                                string TempStr = "";
                                if (Child.Attributes.Count > 0)
                                {
                                    if (Child.ParentNode.Attributes.Count > 0)
                                    {
                                        // The "id" attribute must exist, or this throws.
                                        TempStr += "    " + Child.ParentNode.Attributes["id"].Value + "." + Child.Name;
                                    }
                                    foreach (XmlAttribute Attributes in Child.Attributes)
                                    {
                                        TempStr += " " + Attributes.Value;
                                    }
                                }
                                else
                                {
                                    TempStr += "    " + Child.ParentNode.Attributes["id"].Value + "." + Child.Name + " = " + Child.InnerText;
                                }

                                if (Child["Value"] != null && Child["Value"].InnerText != "")
                                {
                                    TempStr = TempStr + " = " + Child["Value"].InnerText;
                                }

                                AttributeListing.Add(TempStr);
                            }

                            // Ordinal-free default sort, so the output is ordered by the culture's
                            // string comparison.
                            AttributeListing.Sort();

                            foreach (string AttributeData in AttributeListing)
                            {
                                Console.WriteLine(AttributeData);
                            }
                        }
                        else
                        {
                            Console.WriteLine("<{0}>", SeperatedVariables[1]);
                            List<string> AttributeListing = new List<string>();
                            foreach (XmlNode Child in Document.SelectNodes("//*[@id = \"" + SeperatedVariables[1] + "\"]/*"))
                            {
                                string TempStr = "";
                                if (Child.Attributes.Count > 0)
                                {
                                    TempStr += "    " + Child.Name;
                                    foreach (XmlAttribute Attributes in Child.Attributes)
                                    {
                                        TempStr += " " + Attributes.Name + "=" + Attributes.InnerText;
                                    }
                                }
                                else
                                {
                                    TempStr += "    " + Child.Name + " = " + Child.InnerText;
                                }

                                if (Child["Value"] != null)
                                {
                                    TempStr = TempStr + " = " + Child["Value"].InnerText;
                                }

                                AttributeListing.Add(TempStr);
                            }

                            AttributeListing.Sort();

                            foreach (string AttributeData in AttributeListing)
                            {
                                Console.WriteLine(AttributeData);
                            }
                        }

                        break;
                    case (int)AdvancedTweakConstants.NEXT_ALL: break;
                    case (int)AdvancedTweakConstants.DIRECT_EDIT_VALUE:
                        SeperatedVariables = RequestedNode.Split(new char[] { ' ' }, 3);
                        foreach (string Quickset in QuickSet.Keys)
                        {
                            SeperatedVariables[0] = SeperatedVariables[0].Replace(Quickset, QuickSet[Quickset]);
                        }
                        // Drops the first character of the variable as a marker before using the
                        // rest as an id.
                        string Variable = SeperatedVariables[0].Substring(1);
                        XmlNode XMLAtt = Document.SelectSingleNode("//*[@id = \"" + Variable + "\"]");
                        // Throws if no element has this id or it lacks a Value child.
                        XMLAtt["Value"].InnerText = SeperatedVariables[2];
                        if (FollowingNode == null || (FollowingNode.Id != (int)AdvancedTweakConstants.ASSIGNMENT && FollowingNode.Id != (int)AdvancedTweakConstants.DIRECT_EDIT_VALUE))
                        {
                            Document.PreserveWhitespace = false;
                            using (XmlWriter Writer = XmlWriter.Create(Loc, xws))
                            {
                                Document.Save(Writer);
                            }
                        }
                        break;
                    case (int)AdvancedTweakConstants.EDIT:
                        SeperatedVariables = RequestedNode.Split(new char[] { ' ' }, 2);
                        foreach (string Quickset in QuickSet.Keys)
                        {
                            SeperatedVariables[1] = SeperatedVariables[1].Replace(Quickset, QuickSet[Quickset]);
                        }

                        // Stays null when no element matches. Later variable edits then throw.
                        Node = Document.SelectSingleNode("//*[@id = \"" + SeperatedVariables[1] + "\"]");
                        break;
                    case (int)AdvancedTweakConstants.STATE: break;
                    case (int)AdvancedTweakConstants.FILE:
                        // [0] = Action; [1] = File;
                        SeperatedVariables = RequestedNode.Split(new char[] { ' ' }, 2);
                        // The file name may contain spaces, since the split stops after the first
                        // one.
                        string OpenNode = W4DataDir + SeperatedVariables[1];

                        // Paths that resolve outside the data folder end the whole script at once,
                        // and the game is not started either.
                        if (!IsInsideFolder(OpenNode, W4DataDir)) return;
                        Loc = OpenNode;

                        // A missing file also ends everything, once the files edited so far are put
                        // back. Loc has already moved to it.
                        if (!File.Exists(OpenNode))
                        {
                            foreach (string OriginalFile in FileList)
                            {
                                File.Copy(OriginalFile + ".atwkxml", OriginalFile, true);
                            }
                            return;
                        }

                        Document = new XmlDocument();
                        // Whitespace is kept on load. The save steps turn this off, but they write
                        // through xws, which does not indent, so saved files keep their formatting.
                        Document.PreserveWhitespace = true;
                        Document.Load(OpenNode);
                        // This automatically saves us the original file,
                        // so we don't have a clutter of files everywhere.
                        // Only the first open in a run copies it, so opening the file again after
                        // edits were saved to it keeps the original in the backup.
                        if (!FileList.Contains(OpenNode))
                        {
                            File.Copy(OpenNode, OpenNode + ".atwkxml", true);
                            FileList.Add(OpenNode);
                        }
                        break;
                    case (int)AdvancedTweakConstants.ORIGINAL: break;
                    case (int)AdvancedTweakConstants.FORIN: break;
                    case (int)AdvancedTweakConstants.ENDFOR: break;
                    case (int)AdvancedTweakConstants.LITERAL: break;
                    case (int)AdvancedTweakConstants.MEND: break;
                    case (int)AdvancedTweakConstants.KEYWORDMACROUSE: break;
                    case (int)AdvancedTweakConstants.QUICK:
                        // [0] = Operator; [1] = AtwkMacro; [2] = After;
                        SeperatedVariables = RequestedNode.Split(new char[] { ' ' }, 3);
                        QuickSet[SeperatedVariables[1]] = SeperatedVariables[2];
                        break;
                    case (int)AdvancedTweakConstants.ATFINFILE: break;
                    case (int)AdvancedTweakConstants.ATFINFILEEND: break;
                    case (int)AdvancedTweakConstants.COMMENT2: break;
                }
                // Example: step 3 of 8 prints 38%. Decimal avoids integer division.
                decimal Percentage = CurrentNode + 1;
                decimal Max = RootNode.Count;
                Console.WriteLine("{0}%", Math.Round((Percentage / Max) * 100));
                // Slows the run so the output stays readable.
                Thread.Sleep(50);
            }

            W4GameInfo.WorkingDirectory = W4InstallDir;
            W4GameInfo.FileName = "Worms 4 Mayhem.exe";

            // Process.Start throws if the executable is missing, and then no backups are copied
            // back.
            using (var W4Game = Process.Start(W4GameInfo))
            {
                W4Game.WaitForExit();

                // Readd our original documents.
                foreach (string OriginalFile in FileList)
                {
                    // The backup is copied over the edited file, so edits never persist past the
                    // game session.
                    File.Copy(OriginalFile + ".atwkxml", OriginalFile, true);
                }
            }
        }
    }
}
