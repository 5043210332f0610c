/*
 * Runs jallavik's Program.Main end to end, with a plain folder given as the host. Store makes a
 * folder holding the repositories alpha and docs. Job writes a chronocmis job file with connect,
 * query and upload sections. Run calls Main with a mode, that job and a result path, then loads
 * the result XML. Tests check the outcode, the errorinfo, the per-upload attributes, and the files
 * and .cmis.xml records that uploads leave in the store.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using jallavik;
using Xunit;

namespace Tests
{
    public class JallavikTests
    {
        /// <summary>
        /// The {0} slot takes the ExistAction through string.Format. The document type and
        /// versioning state reappear as attributes of each uploaded file's .cmis.xml record.
        /// </summary>
        const string UploadSettings = "<ExistAction>{0}</ExistAction><DocumentType>D:inv:invoice</DocumentType><VersioningState>Major</VersioningState>";

        /// <summary>A store with the repositories "alpha" and "docs" in a new temp folder.</summary>
        static string Store(string dir)
        {
            string store = Path.Combine(dir, "store");
            Directory.CreateDirectory(Path.Combine(store, "alpha"));
            Directory.CreateDirectory(Path.Combine(store, "docs"));
            return store;
        }

        /// <summary>
        /// A null value leaves the element out altogether, which is how the failure tests drop
        /// host, User, Password or repositoryid. XElement escapes the value.
        /// </summary>
        static string Node(string name, string value) => value == null ? "" : new XElement(name, value).ToString();

        static string Job(string dir, string host, string upload = "", string repo = "docs", string user = "ana", string password = "pw")
        {
            // A random name lets two jobs share one folder, as the overwrite test runs two batches
            // in the same folder.
            string job = Path.Combine(dir, Path.GetRandomFileName() + ".xml");
            // The repository id goes into both connect and query, and the upload part is inserted
            // as raw XML, unescaped.
            File.WriteAllText(job, "<chronocmis><connect>" + Node("host", host) + Node("User", user) + Node("Password", password)
                + Node("repositoryid", repo) + "</connect><query>" + Node("repositoryid", repo) + "</query><upload>" + upload + "</upload></chronocmis>");
            return job;
        }

        static XmlElement Run(string mode, string job)
        {
            // The result file sits beside the job. Load throws if Main wrote none, so every mode
            // is expected to write a result document, even on error.
            string result = job + ".result.xml";
            Program.Main(new[] { mode, job, result });
            XmlDocument xml = new XmlDocument();
            xml.Load(result);
            return xml.DocumentElement;
        }

        static string Upload(string dir, string name, string content, string dest, string inner = "")
        {
            string src = Path.Combine(dir, name);
            // A null content writes no source file, giving an entry whose src does not exist.
            if (content != null)
                File.WriteAllText(src, content);
            return "<uploadfile src=\"" + src + "\" dest=\"" + dest + "\">" + inner + "</uploadfile>";
        }

        [Fact]
        public void ConnectInfoListsTheRepositories()
        {
            string dir = TestFiles.NewFolder();
            XmlElement result = Run("cmis_connect_info", Job(dir, Store(dir)));
            Assert.Equal("ok", result.GetAttribute("outcode"));
            // The repositories are expected in exactly this order, alpha before docs.
            Assert.Equal(new[] { "alpha", "docs" }, result.SelectNodes("repositories/repository/@id").Cast<XmlNode>().Select(n => n.Value));
        }

        [Fact]
        public void RepositoryInfoWritesTheFolderTree()
        {
            string dir = TestFiles.NewFolder();
            string store = Store(dir);
            Directory.CreateDirectory(Path.Combine(store, "docs", "Invoices", "2024"));
            // A file in the repository must not show up as a folder; the Assert.Single at the end
            // checks that only Invoices is listed under the root.
            File.WriteAllText(Path.Combine(store, "docs", "readme.txt"), "not a folder");
            XmlElement root = (XmlElement)Run("cmis_repository_info", Job(dir, store)).SelectSingleNode("repository/folders/rootfolder");
            Assert.Equal("/", root.GetAttribute("Path"));
            // CreatedBy is expected to carry the job's User.
            Assert.Equal("ana", root.GetAttribute("CreatedBy"));
            XmlElement folder = (XmlElement)root.SelectSingleNode("folder");
            Assert.Equal(new[] { "/Invoices", "DotCMIS.Client.Impl.FolderType" }, new[] { folder.GetAttribute("Path"), folder.GetAttribute("BaseType") });
            Assert.NotNull(folder.SelectSingleNode("AllowableActions/canCreateDocument"));
            // A folder's Id is expected to equal its repository path, here that of the nested
            // folder.
            Assert.Equal("/Invoices/2024", ((XmlElement)folder.SelectSingleNode("folder")).GetAttribute("Id"));
            Assert.Single(root.SelectNodes("folder"));
        }

        [Fact]
        public void UploadBatchCreatesTheFolderChainAndTheDocuments()
        {
            string dir = TestFiles.NewFolder();
            string store = Store(dir);
            // Both files target the same missing folder chain, so it must be created for the first
            // file and reused for the second.
            string files = Upload(dir, "a.txt", "first", "/Clients/Acme/a.txt") + Upload(dir, "b.txt", "second", "/Clients/Acme/b.txt");
            // Upload_batch reports success as exported, not as the ok the info modes give, and
            // each upload entry carries its own result.
            XmlElement result = Run("upload_batch", Job(dir, store, string.Format(UploadSettings, "overwrite") + files));
            Assert.Equal("exported", result.GetAttribute("outcode"));
            Assert.Equal(new[] { "ok", "ok" }, result.SelectNodes("uploads/upload/@result").Cast<XmlNode>().Select(n => n.Value));
            string acme = Path.Combine(store, "docs", "Clients", "Acme");
            Assert.Equal("second", File.ReadAllText(Path.Combine(acme, "b.txt")));
            XmlDocument record = new XmlDocument();
            // The record is written beside the uploaded file, under the file's name plus
            // .cmis.xml.
            record.Load(Path.Combine(acme, "a.txt.cmis.xml"));
            Assert.Equal(new[] { "D:inv:invoice", "Major" }, new[] { record.DocumentElement.GetAttribute("type"), record.DocumentElement.GetAttribute("versioningState") });
        }

        [Theory]
        [InlineData("Overwrite", "updated", "new", "/In/a.txt")]
        [InlineData("skip", "ignored", "old", "/In/a.txt")]
        [InlineData("overwrite", "updated", "new", "/a.txt")]
        [InlineData("skip", "ignored", "old", "a.txt")]
        public void ExistingDocumentIsReplacedOnlyOnOverwrite(string existAction, string flag, string content, string dest)
        {
            string dir = TestFiles.NewFolder();
            string store = Store(dir);
            // The first batch always overwrites, so the document already holds old when the second
            // batch runs with the action under test.
            Run("upload_batch", Job(dir, store, string.Format(UploadSettings, "overwrite") + Upload(dir, "a.txt", "old", dest)));
            XmlElement upload = (XmlElement)Run("upload_batch", Job(dir, store, string.Format(UploadSettings, existAction) + Upload(dir, "a.txt", "new", dest))).SelectSingleNode("uploads/upload");
            // Flag names the attribute expected to be true: updated when the document is replaced,
            // ignored when it is skipped. The Overwrite case shows the action is matched without
            // regard to case.
            Assert.Equal("true", upload.GetAttribute(flag));
            // The three dest forms, with or without a leading slash, must all land at the same
            // path in the docs folder.
            Assert.Equal(content, File.ReadAllText(Path.Combine(store, "docs", dest.TrimStart('/'))));
        }

        [Fact]
        public void LinkedPropsAndAspectsLandOnTheDocument()
        {
            string dir = TestFiles.NewFolder();
            string store = Store(dir);
            // Each linked value carries a type prefix. The unknown prefix and the non-numeric int
            // test the fallbacks. The two aspects of one name test which value is kept.
            string props = "<linked_props><linked_prop name='p:date' value='date:2024-03-05'/><linked_prop name='p:int' value='int:42'/>"
                + "<linked_prop name='p:long' value='long:9000000000'/><linked_prop name='p:dec' value='decimal:3'/>"
                + "<linked_prop name='p:text' value='plain:text'/><linked_prop name='p:bad' value='int:x'/></linked_props>"
                + "<linked_aspects><linked_aspect name='cm:title' value='Title'/><linked_aspect name='cm:title' value='Last'/></linked_aspects>";
            Run("upload_batch", Job(dir, store, string.Format(UploadSettings, "overwrite") + Upload(dir, "a.txt", "x", "/In/a.txt", props)));
            XmlDocument record = new XmlDocument();
            record.Load(Path.Combine(store, "docs", "In", "a.txt.cmis.xml"));
            // Gives the property's CLR type name and text, or null when the record has no property
            // of that name.
            Func<string, string> typeAndValue = name =>
            {
                XmlElement p = (XmlElement)record.SelectSingleNode("document/property[@name='" + name + "']");
                return p == null ? null : p.GetAttribute("type") + " " + p.InnerText;
            };
            // A date value comes back as a DateTime at midnight in round-trip format, and an int:
            // value is stored as Int64, just like long:.
            Assert.Equal("System.DateTime 2024-03-05T00:00:00.0000000", typeAndValue("p:date"));
            Assert.Equal("System.Int64 42", typeAndValue("p:int"));
            Assert.Equal("System.Int64 9000000000", typeAndValue("p:long"));
            Assert.Equal("System.Decimal 3", typeAndValue("p:dec"));
            // An unknown prefix is not stripped; the whole value is kept as a string.
            Assert.Equal("System.String plain:text", typeAndValue("p:text"));
            // A value that fails to parse drops the property instead of failing the upload.
            Assert.Null(typeAndValue("p:bad"));
            // Of two aspects with the same name, the later value is kept.
            Assert.Equal("Last", record.SelectSingleNode("document/aspect[@name='cm:title']").InnerText);
        }

        [Theory]
        [InlineData("cmis_connect_info", "host", "//chronocmis/connect/host node")]
        [InlineData("cmis_repository_info", "User", "//chronocmis/connect/user node")]
        [InlineData("upload_batch", "Password", "//chronocmis/connect/Password node")]
        [InlineData("cmis_repository_info", "repositoryid", "//chronocmis/connect/repositoryid node")]
        [InlineData("upload_batch", "repositoryid", "//chronocmis/connect/repositoryid node")]
        [InlineData("upload_batch", "unknown", "Repository Id not Found")]
        [InlineData("cmis_connect_info", "nofolder", "Connection Error: ")]
        public void FailuresWriteAnErrorDocument(string mode, string fault, string errorinfo)
        {
            string dir = TestFiles.NewFolder();
            string store = Store(dir);
            // Only the element named by fault is removed or changed. Nofolder points host at a
            // folder that does not exist, and unknown names a repository the store lacks;
            // everything else keeps its default.
            string job = Job(dir, fault == "host" ? null : fault == "nofolder" ? Path.Combine(dir, "none") : store, string.Format(UploadSettings, "overwrite"),
                fault == "repositoryid" ? null : fault == "unknown" ? "nope" : "docs", fault == "User" ? null : "ana", fault == "Password" ? null : "pw");
            XmlElement result = Run(mode, job);
            Assert.Equal("error", result.GetAttribute("outcode"));
            // Only the start of errorinfo is fixed, so any detail after the message may vary.
            Assert.StartsWith(errorinfo, result.GetAttribute("errorinfo"));
        }

        [Fact]
        public void MissingSourceFileIsReportedAndTheBatchGoesOn()
        {
            string dir = TestFiles.NewFolder();
            string files = Upload(dir, "none.txt", null, "/In/none.txt") + Upload(dir, "a.txt", "x", "/In/a.txt");
            XmlElement result = Run("upload_batch", Job(dir, Store(dir), string.Format(UploadSettings, "overwrite") + files));
            // The missing file gets the description File not found, and the later upload still
            // runs, with an empty description.
            Assert.Equal(new[] { "File not found", "" }, result.SelectNodes("uploads/upload").Cast<XmlElement>().Select(u => u.GetAttribute("desc")));
        }

        /// <summary>An entry without src, and one whose src is a folder, which can't be read as a file.</summary>
        [Theory]
        [InlineData("<uploadfile dest=\"/In/none.txt\"/>")]
        [InlineData("<uploadfile src=\"{0}\" dest=\"/In/none.txt\"/>")]
        public void SourceThatCanNotBeReadIsAnErrorAndTheBatchGoesOn(string entry)
        {
            string dir = TestFiles.NewFolder();
            // The first entry has no placeholder, so Format leaves it as it is; the second gets
            // the test folder itself as src.
            string files = string.Format(entry, dir) + Upload(dir, "a.txt", "x", "/In/a.txt");
            XmlElement result = Run("upload_batch", Job(dir, Store(dir), string.Format(UploadSettings, "overwrite") + files));
            // The unreadable entry fails on its own, and the good file after it still uploads.
            Assert.Equal(new[] { "error", "ok" }, result.SelectNodes("uploads/upload/@result").Cast<XmlNode>().Select(n => n.Value));
        }

        [Theory]
        [InlineData()]
        [InlineData("upload", "a.xml", "b.xml")]
        public void WrongArgumentsPrintTheUsage(params string[] args)
        {
            // Covers both no arguments and an unknown mode with two files. Console.Out is restored
            // in finally, so a Main that throws does not leave later output going into this
            // StringWriter.
            StringWriter output = new StringWriter();
            TextWriter previous = Console.Out;
            Console.SetOut(output);
            try { Program.Main(args); }
            finally { Console.SetOut(previous); }
            Assert.StartsWith("usage: jallavik.exe", output.ToString());
        }
    }
}
