/*
 * Reads an XML request file, connects to a CMIS server over the AtomPub binding with DotCMIS, and
 * writes an XML result file whose root belsavo_cmis carries an outcode attribute. Each public
 * entry point follows the same steps. It loads xin, looks up the required nodes and builds the
 * session parameters. When a step fails it jumps to a Finalize label, which writes an error
 * document while outcode is still 0. cmis_repository_info recurses through folders with
 * WriteFoldersAndChilds. upload_batch hands each uploadfile node to UploadDocument, which relies
 * on CreateFolder, GetMimeType and CreateData.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Xml;
using DotCMIS;
using DotCMIS.Binding;
using DotCMIS.Client;
using DotCMIS.Data;
using DotCMIS.Data.Extensions;
using DotCMIS.Data.Impl;
using DotCMIS.Client.Impl;
using DotCMIS.Enums;
using DotCMIS.Exceptions;
using System.Reflection;

namespace jallavik
{
    /// <summary>
    /// Holds only static methods and no fields, so nothing is shared between calls; each entry
    /// point builds its own factory, session and writer from its own input file.
    /// </summary>
    class cmis_connect
    {
        /// <summary>
        /// Lists every repository the CMIS endpoint exposes and writes their names and ids under
        /// belsavo_cmis/repositories in the result file. The connection settings come from
        /// chronocmis/connect (host, User, Password). Any failure after the input file loads
        /// produces a result file with outcode="error" and the reason in errorinfo.
        /// </summary>
        public static void cmis_connect_info(string xin, string xout)
        {
            XmlTextWriter xmlw = null;
            XmlTextReader reader = null;
            XmlDocument xml = null;
            // Whitespace-only nodes are dropped and, with XmlResolver null, external resources
            // referenced by the input are not fetched while loading.
            reader = new XmlTextReader(xin);
            xml = new XmlDocument();
            reader.WhitespaceHandling = WhitespaceHandling.None;
            reader.XmlResolver = null;
            try
            {
                // On an open or parse failure only a console message is printed and no result file
                // is written; the finally block closes the reader on both paths.
                xml.Load(reader);
            }
            catch (System.Exception)
            {
                Console.WriteLine("Invalid input file");
                return;
            }
            finally
            {
                reader.Close();
            }

            // outcode stays 0 until the success document has been fully written and closed; the
            // Finalize block uses it to decide whether to write the error document instead.
            int outcode = 0;
            string errorinfo = "";

            #region Connection
            // The "//" prefix finds the chronocmis element anywhere in the document and takes the
            // first match; element names match case-sensitively, so User and Password must be
            // capitalized as shown.
            XmlNode n_host = xml.SelectSingleNode("//chronocmis/connect/host");
            if (n_host == null)
            {
                errorinfo = "//chronocmis/connect/host node";
                // Jumps past the connection and output code; errorinfo names the missing node so
                // the caller can see which setting was absent.
                goto Finalize;
            }

            XmlNode n_user = xml.SelectSingleNode("//chronocmis/connect/User");
            if (n_user == null)
            {
                errorinfo = "//chronocmis/connect/user node";
                goto Finalize;
            }

            XmlNode n_password = xml.SelectSingleNode("//chronocmis/connect/Password");
            if (n_password == null)
            {
                errorinfo = "//chronocmis/connect/Password node";
                goto Finalize;
            }

            Dictionary<string, string> parameter = new Dictionary<string, string>();
            // The host text is used verbatim as the AtomPub service URL, with no scheme or path
            // added.
            string cmisatom = n_host.InnerText;
            parameter[SessionParameter.User] = n_user.InnerText;
            parameter[SessionParameter.Password] = n_password.InnerText;
            parameter[SessionParameter.BindingType] = BindingType.AtomPub;
            parameter[SessionParameter.AtomPubUrl] = cmisatom;

            Console.WriteLine("Conectando a Repositorios servidor CMIS {0}", cmisatom);

            SessionFactory factory = null;
            IList<IRepository> repositories = null;

            try
            {
                // GetRepositories is the first call that reaches the server, so a bad URL, refused
                // credentials or an unreachable host all surface here as "Connection Error: " plus
                // the exception message.
                factory = SessionFactory.NewInstance();
                repositories = factory.GetRepositories(parameter);
            }
            catch (System.Exception ex)
            {
                errorinfo = "Connection Error: " + ex.Message;
                goto Finalize;
            }

            #region Write Info

            // The writer creates or overwrites the file at xout; the error path at Finalize does
            // the same, so only one of the two documents ends up in the file.
            xmlw = new XmlTextWriter(xout, null);
            xmlw.WriteStartDocument();
            xmlw.WriteStartElement("belsavo_cmis");
            xmlw.WriteAttributeString("outcode", "ok");
            xmlw.WriteAttributeString("errorinfo", "");
            xmlw.WriteAttributeString("version", Assembly.GetExecutingAssembly().GetName().Version.ToString());

            xmlw.WriteStartElement("repositories");
            // An endpoint with no repositories still yields outcode="ok" with an empty
            // repositories element.
            foreach (IRepository repository in repositories)
            {
                xmlw.WriteStartElement("repository");
                xmlw.WriteAttributeString("name", repository.Name);
                xmlw.WriteAttributeString("id", repository.Id);
                xmlw.WriteEndElement();
            }

            // Closes repositories, then the belsavo_cmis root.
            xmlw.WriteEndElement();
            xmlw.WriteEndElement();
            xmlw.WriteEndDocument();
            xmlw.Close();
            // Setting outcode only after Close means the error writer below is skipped when
            // execution falls through to Finalize.
            outcode = 1;
            #endregion

            #endregion

        // Reached by goto from any failed check or by falling through after success; outcode tells
        // the two apart.
        Finalize:

            #region WriteInfo - error

            if (outcode == 0)
            {
                // The error document has only the root element with outcode, errorinfo and
                // version, and no child elements.
                xmlw = new XmlTextWriter(xout, null);
                xmlw.WriteStartDocument();
                xmlw.WriteStartElement("belsavo_cmis");
                xmlw.WriteAttributeString("outcode", "error");
                xmlw.WriteAttributeString("errorinfo", errorinfo);
                xmlw.WriteAttributeString("version", Assembly.GetExecutingAssembly().GetName().Version.ToString());

                xmlw.WriteEndElement();
                xmlw.WriteEndDocument();
                xmlw.Close();
            }

            #endregion

        }

        /// <summary>
        /// Writes one folder element per direct child folder and recurses into it, so the XML nests
        /// like the repository tree. GetFolderTree(1) asks for one level only, so the depth comes
        /// from the recursion, with one server request per folder visited. The caller must already
        /// have an element open (rootfolder or another folder), because these elements are written
        /// as its children and this method writes no closing tag for it.
        /// </summary>
        static void WriteFoldersAndChilds(XmlTextWriter xmlw, IFolder folder)
        {
            IList<ITree<IFileableCmisObject>> thetree = folder.GetFolderTree(1); 
            // A null tree means no children, which ends the recursion on this branch.
            if (thetree == null)
                return;

            IFolder fold;

            foreach (ITree<IFileableCmisObject> itree in thetree)
            {
                // Keeps only items whose base type object prints as the DotCMIS folder type class
                // name; documents and other objects are skipped without output.
                if (itree.Item.BaseType.ToString() == "DotCMIS.Client.Impl.FolderType")
                {
                    // The as-cast is a second check: an item that passed the name test but isn't
                    // an IFolder is skipped rather than failing.
                    fold = itree.Item as IFolder;
                    if (fold != null)
                    {
                        xmlw.WriteStartElement("folder");
                        xmlw.WriteAttributeString("Id", fold.Id);
                        xmlw.WriteAttributeString("Name", fold.Name.ToString());
                        xmlw.WriteAttributeString("BaseType", fold.BaseType.ToString());
                        xmlw.WriteAttributeString("CreatedBy", fold.CreatedBy);
                        // DateTime.ToString uses the current culture's format, so the text of
                        // CreationDate depends on the machine running the program.
                        xmlw.WriteAttributeString("CreationDate", fold.CreationDate.ToString());
                        xmlw.WriteAttributeString("Path", fold.Path);
                        // Each allowable action name becomes an empty element named after it, so
                        // the action strings must be valid XML names for the writer to accept
                        // them.
                        if (fold.AllowableActions.Actions != null)
                        {
                            xmlw.WriteStartElement("AllowableActions");
                            foreach (string act in fold.AllowableActions.Actions)
                            {
                                xmlw.WriteStartElement(act);
                                xmlw.WriteEndElement();
                            }
                            xmlw.WriteEndElement();
                        }
                        if (fold.AllowableActions.Extensions != null)
                        {
                            xmlw.WriteStartElement("Extensions");

                            // Only each extension's name is written; its value and children are
                            // left out.
                            foreach (ICmisExtensionElement ext in fold.AllowableActions.Extensions)
                            {
                                xmlw.WriteStartElement("Extension");
                                xmlw.WriteAttributeString("name", ext.Name);
                                xmlw.WriteEndElement();
                            }

                            xmlw.WriteEndElement();
                        }

                        // The recursive call runs before this folder's end element, which is what
                        // places the children inside it.
                        WriteFoldersAndChilds(xmlw, fold);
                        xmlw.WriteEndElement();
                    }

                }

            }
        }

        /// <summary>
        /// Describes one repository. After the same connection checks as cmis_connect_info, it
        /// finds the repository whose id matches chronocmis/query/repositoryid and opens a session
        /// on it. It then writes the repository's id, name, vendor, product name and version,
        /// followed by the root folder and its full folder tree under folders. A failure before the
        /// writer opens ends in an error document that carries no version attribute.
        /// </summary>
        public static void cmis_repository_info(string xin, string xout)
        {
            XmlTextWriter xmlw = null;
            XmlTextReader reader = null;
            XmlDocument xml = null;
            reader = new XmlTextReader(xin);
            xml = new XmlDocument();
            reader.WhitespaceHandling = WhitespaceHandling.None;
            reader.XmlResolver = null;
            try
            {
                xml.Load(reader);
            }
            catch (System.Exception)
            {
                Console.WriteLine("Invalid input file");
                return;
            }
            finally
            {
                reader.Close();
            }

            int outcode = 0;
            string errorinfo = "";


            #region Connection
            XmlNode n_host = xml.SelectSingleNode("//chronocmis/connect/host");
            if (n_host == null)
            {
                errorinfo = "//chronocmis/connect/host node";
                goto Finalize;
            }

            XmlNode n_user = xml.SelectSingleNode("//chronocmis/connect/User");
            if (n_user == null)
            {
                errorinfo = "//chronocmis/connect/user node";
                goto Finalize;
            }

            XmlNode n_password = xml.SelectSingleNode("//chronocmis/connect/Password");
            if (n_password == null)
            {
                errorinfo = "//chronocmis/connect/Password node";
                goto Finalize;
            }

            #endregion

            #region Repository Id
            // The id is read from chronocmis/query here, while upload_batch reads it from
            // chronocmis/connect.
            XmlNode n_repositoryid = xml.SelectSingleNode("//chronocmis/query/repositoryid");
            if (n_repositoryid == null)
            {
                errorinfo = "//chronocmis/connect/repositoryid node";
                goto Finalize;
            }
            #endregion

            #region Connect and Get All Repositories to find our Id

            Dictionary<string, string> parameter = new Dictionary<string, string>();
            string cmisatom = n_host.InnerText;
            parameter[SessionParameter.User] = n_user.InnerText;
            parameter[SessionParameter.Password] = n_password.InnerText;
            parameter[SessionParameter.BindingType] = BindingType.AtomPub;
            parameter[SessionParameter.AtomPubUrl] = cmisatom;

            Console.WriteLine("Conectando a Repositorios servidor CMIS {0}", cmisatom);

            SessionFactory factory = null;
            IList<IRepository> repositories = null;

            try
            {
                factory = SessionFactory.NewInstance();
                repositories = factory.GetRepositories(parameter);
            }
            catch (System.Exception ex)
            {
                errorinfo = "Connection Error: " + ex.Message;
                goto Finalize;
            }
            #endregion

            #region Get The Repository
            // Linear search for the first repository whose id equals the requested text exactly
            // and case-sensitively; for ids [A, B, C] and a request for B, repidx ends at 1 and
            // repfound at 1.
            int repidx = 0, i = 0, repfound = 0;
            foreach (IRepository repository in repositories)
            {
                if (repository.Id == n_repositoryid.InnerText)
                {
                    repidx = i;
                    repfound = 1;
                    break;
                }
                i++;
            }
            if (repfound == 0)
            {
                errorinfo = "Repository Id not Found";
                goto Finalize;
            }
            #endregion

            #region Write Info
            // The repository list is fetched a second time and indexed by repidx, which relies on
            // the server returning repositories in the same order as the search above;
            // CreateSession then binds the session to that one repository.
            ISession session = factory.GetRepositories(parameter)[repidx].CreateSession();

            xmlw = new XmlTextWriter(xout, null);
            xmlw.WriteStartDocument();
            xmlw.WriteStartElement("belsavo_cmis");
            xmlw.WriteAttributeString("outcode", "ok");
            xmlw.WriteAttributeString("errorinfo", "");
            xmlw.WriteAttributeString("version", Assembly.GetExecutingAssembly().GetName().Version.ToString());

            xmlw.WriteStartElement("repository");
            xmlw.WriteAttributeString("Id", session.RepositoryInfo.Id);
            xmlw.WriteAttributeString("Name", session.RepositoryInfo.Name);
            xmlw.WriteAttributeString("Vendor", session.RepositoryInfo.VendorName);
            xmlw.WriteAttributeString("ProductName", session.RepositoryInfo.ProductName);
            xmlw.WriteAttributeString("ProductVersion", session.RepositoryInfo.ProductVersion);

            // Opened here and closed by the first of the three WriteEndElement calls after the
            // root-folder block.
            xmlw.WriteStartElement("folders");
          
            // With no root folder the folders element is written empty and the result is still ok.
            IFolder folderroot = session.GetRootFolder();

            if (folderroot != null)
            {
                // The root gets its own element name, rootfolder, with the same attributes and
                // children that WriteFoldersAndChilds writes for every other folder.
                xmlw.WriteStartElement("rootfolder");
                xmlw.WriteAttributeString("Id", folderroot.Id);
                xmlw.WriteAttributeString("Name", folderroot.Name.ToString());
                xmlw.WriteAttributeString("BaseType", folderroot.BaseType.ToString());
                xmlw.WriteAttributeString("CreatedBy", folderroot.CreatedBy.ToString());
                xmlw.WriteAttributeString("CreationDate", folderroot.CreationDate.ToString());
                xmlw.WriteAttributeString("Path", folderroot.Path);
                if (folderroot.AllowableActions.Actions != null)
                {
                    xmlw.WriteStartElement("AllowableActions");
                    foreach (string act in folderroot.AllowableActions.Actions)
                    {
                        xmlw.WriteStartElement(act);
                        xmlw.WriteEndElement();
                    }
                    xmlw.WriteEndElement();
                }
                if (folderroot.AllowableActions.Extensions != null)
                {
                    xmlw.WriteStartElement("Extensions");

                    foreach (ICmisExtensionElement ext in folderroot.AllowableActions.Extensions)
                    {
                        xmlw.WriteStartElement("Extension");
                        xmlw.WriteAttributeString("name", ext.Name);
                        xmlw.WriteEndElement();
                    }

                    xmlw.WriteEndElement();
                }

                // Fills rootfolder with nested folder elements for every folder below the root, at
                // any depth.
                WriteFoldersAndChilds(xmlw, folderroot);

                xmlw.WriteEndElement();
            }

            // Closes folders. The next two calls close repository and belsavo_cmis.
            xmlw.WriteEndElement();

            xmlw.WriteEndElement();
            xmlw.WriteEndElement();
            xmlw.WriteEndDocument();
            xmlw.Close();
            outcode = 1;
            #endregion

        Finalize:

            #region WriteInfo - error

            if (outcode == 0)
            {
                // Unlike cmis_connect_info, this error document carries no version attribute.
                xmlw = new XmlTextWriter(xout, null);
                xmlw.WriteStartDocument();
                xmlw.WriteStartElement("belsavo_cmis");
                xmlw.WriteAttributeString("outcode", "error");
                xmlw.WriteAttributeString("errorinfo", errorinfo);
                xmlw.WriteEndElement();
                xmlw.WriteEndDocument();
                xmlw.Close();
            }

            #endregion


        }

        /// <summary>
        /// Uploads a batch of files described by uploadfile nodes. After the connection and
        /// repository checks it opens one session, writes the success root with outcode="exported",
        /// and calls UploadDocument for each node, which adds one upload element per file. Per-file
        /// failures are recorded inside that element and the batch goes on. Only a -1 return stops
        /// it, and then Finalize overwrites xout with an error document, discarding the partial
        /// upload list.
        /// </summary>
        public static void upload_batch(string xin, string xout)
        {
            XmlTextWriter xmlw = null;
            XmlTextReader reader = null;
            XmlDocument xml = null;
            reader = new XmlTextReader(xin);
            xml = new XmlDocument();
            reader.WhitespaceHandling = WhitespaceHandling.None;
            reader.XmlResolver = null;
            try
            {
                xml.Load(reader);
            }
            catch (System.Exception)
            {
                Console.WriteLine("Invalid input file");
                return;
            }
            finally
            {
                reader.Close();
            }

            int outcode = 0;
            string errorinfo = "";

            #region Connection
            XmlNode n_host = xml.SelectSingleNode("//chronocmis/connect/host");
            if (n_host == null)
            {
                errorinfo = "//chronocmis/connect/host node";
                goto Finalize;
            }

            XmlNode n_user = xml.SelectSingleNode("//chronocmis/connect/User");
            if (n_user == null)
            {
                errorinfo = "//chronocmis/connect/user node";
                goto Finalize;
            }

            XmlNode n_password = xml.SelectSingleNode("//chronocmis/connect/Password");
            if (n_password == null)
            {
                errorinfo = "//chronocmis/connect/Password node";
                goto Finalize;
            }

            #endregion

            #region Node Repository id

            // Required because the repository search below uses it; note the lookup is under
            // connect here, unlike in cmis_repository_info.
            XmlNode n_repositoryid = xml.SelectSingleNode("//chronocmis/connect/repositoryid");
            if (n_repositoryid == null)
            {
                errorinfo = "//chronocmis/connect/repositoryid node";
                goto Finalize;
            }

            // ExistAction, DocumentType and VersioningState must all be present as nodes, though
            // their text may be empty; each value applies to every file in the batch.
            XmlNode n_ExistAction = xml.SelectSingleNode("//chronocmis/upload/ExistAction");
            if (n_ExistAction == null)
            {
                errorinfo = "//chronocmis/upload/ExistAction node";
                goto Finalize;
            }

            XmlNode n_DocumentType = xml.SelectSingleNode("//chronocmis/upload/DocumentType");
            if (n_DocumentType == null)
            {
                errorinfo = "//chronocmis/upload/DocumentType node";
                goto Finalize;
            }

            XmlNode n_VersioningState = xml.SelectSingleNode("//chronocmis/upload/VersioningState");
            if (n_VersioningState == null)
            {
                errorinfo = "//chronocmis/upload/VersioningState node";
                goto Finalize;
            }

            #region Connect and Get All Repositories to find our Id

            Dictionary<string, string> parameter = new Dictionary<string, string>();
            string cmisatom = n_host.InnerText;
            parameter[SessionParameter.User] = n_user.InnerText;
            parameter[SessionParameter.Password] = n_password.InnerText;
            parameter[SessionParameter.BindingType] = BindingType.AtomPub;
            parameter[SessionParameter.AtomPubUrl] = cmisatom;

            Console.WriteLine("Connecting to repositories at CMIS {0}", cmisatom);

            SessionFactory factory = null;
            IList<IRepository> repositories = null;

            try
            {
                factory = SessionFactory.NewInstance();
                repositories = factory.GetRepositories(parameter);
            }
            catch (System.Exception ex)
            {
                errorinfo = "Connection Error: " + ex.Message;
                goto Finalize;
            }
            #endregion

            #region Get The Repository
            // Same first-match search as in cmis_repository_info; repidx indexes the list returned
            // by the second GetRepositories call below.
            int repidx = 0, i = 0, repfound = 0;
            foreach (IRepository repository in repositories)
            {
                if (repository.Id == n_repositoryid.InnerText)
                {
                    repidx = i;
                    repfound = 1;
                    break;
                }
                i++;
            }
            if (repfound == 0)
            {
                errorinfo = "Repository Id not Found";
                goto Finalize;
            }
            #endregion

            ISession session = factory.GetRepositories(parameter)[repidx].CreateSession();

            // The uploadfile nodes are processed in document order; with none, the result is an
            // empty uploads element and outcode="exported".
            XmlNodeList nodes_upload = xml.SelectNodes("//chronocmis/upload/uploadfile");
            if (nodes_upload == null)
            {
                errorinfo = "//chronocmis/upload/uploads node";
                goto Finalize;
            }

            int np = 0;

            // From here on, results go into xout as each file finishes; errorinfo is still empty
            // at this point, so the root's errorinfo attribute is written blank.
            xmlw = new XmlTextWriter(xout, null);
            xmlw.WriteStartDocument();
            xmlw.WriteStartElement("belsavo_cmis");
            xmlw.WriteAttributeString("outcode", "exported");
            xmlw.WriteAttributeString("errorinfo", errorinfo);

            xmlw.WriteStartElement("uploads");

            foreach (XmlNode upload in nodes_upload)
            {
                // The console colours only mark progress: yellow while a file is being sent, green
                // once UploadDocument returns.
                Console.ForegroundColor = ConsoleColor.Yellow;
                string p_src = "";
                // src and dest are read here only for the progress line; UploadDocument reads the
                // same attributes again from the node.
                XmlAttribute a_src = upload.Attributes.GetNamedItem("src") as XmlAttribute;
                if (a_src != null)
                    p_src = a_src.Value;

                string p_dest = "";
                XmlAttribute a_dest = upload.Attributes.GetNamedItem("dest") as XmlAttribute;
                if (a_dest != null)
                    p_dest = a_dest.Value;

                // A missing src file, or an absent src attribute, is reported by UploadDocument.
                long tam = System.IO.File.Exists(p_src) ? new System.IO.FileInfo(p_src).Length : 0;
                // np is pre-incremented so the first line reads "1/N"; for the second of five
                // files of 1024 bytes it prints "-->Uploading 2/5 1024 Bytes".
                Console.WriteLine("-->Uploading {0}/{1} {2} Bytes", ++np, nodes_upload.Count, tam);
                // errorinfo is passed by ref, so the message UploadDocument sets is the one the
                // error document reports when the batch stops.
                if (UploadDocument(xmlw, session, upload, n_ExistAction.InnerText, n_DocumentType.InnerText, n_VersioningState.InnerText, ref errorinfo) != 1)
                {
                    // Closing the writer releases xout so Finalize can create the file again for
                    // the error document.
                    xmlw.Close();
                    goto Finalize;
                }
                Console.ForegroundColor = ConsoleColor.Green;
            }

            Console.WriteLine("    Upload finished");
            // Closes uploads, then the belsavo_cmis root.
            xmlw.WriteEndElement();

            xmlw.WriteEndElement();
            xmlw.WriteEndDocument();
            xmlw.Close();
            outcode = 1;

        #endregion

        // Reached by goto from a failed check or a stopped upload, or by falling through after the
        // batch completes.
        Finalize:

            #region WriteInfo - error

            if (outcode == 0)
            {
                xmlw = new XmlTextWriter(xout, null);
                xmlw.WriteStartDocument();
                xmlw.WriteStartElement("belsavo_cmis");
                xmlw.WriteAttributeString("outcode", "error");
                xmlw.WriteAttributeString("errorinfo", errorinfo);
                xmlw.WriteEndElement();
                xmlw.WriteEndDocument();
                xmlw.Close();
            }

            #endregion

        }


        #region Auxiliar Functions

        /// <summary>
        /// Maps a file's extension to a MIME type through the Windows registry. The lowercased
        /// extension, such as ".pdf" for "Report.PDF", is opened under HKEY_CLASSES_ROOT and its
        /// "Content Type" value is used. When the key or the value is absent the result is
        /// "application/unknown", so the outcome depends on what is registered on the machine
        /// running the upload.
        /// </summary>
        static string GetMimeType(string fileName)
        {
            string mimeType = "application/unknown";
            string ext = System.IO.Path.GetExtension(fileName).ToLower();
            Microsoft.Win32.RegistryKey regKey = Microsoft.Win32.Registry.ClassesRoot.OpenSubKey(ext);
            if (regKey != null && regKey.GetValue("Content Type") != null)
                mimeType = regKey.GetValue("Content Type").ToString();
            return mimeType;

        }

        /// <summary>
        /// Makes sure every folder along folderPath exists, walking from the root and creating each
        /// missing segment under the previous one. Returns true when the whole path exists
        /// afterwards, and false with descerror set on a CMIS error while creating. For "/a/b" the
        /// pieces are "", "a" and "b": the empty piece is skipped, "/a" is looked up or created
        /// under "/", then "/a/b" under "/a".
        /// </summary>
        public static bool CreateFolder(ISession session, string folderPath, ref string descerror)
        {
            string[] pathpieces = folderPath.Split(new[] { '/' });
            if (pathpieces == null)
            {
                descerror = "Invalide destination path";
                return false;
            }

            string parentpath = "/";
            int i = 0;
            for (i = 0; i < pathpieces.Length; i++)
            {
                IFolder folder = null;
                string name = pathpieces[i];
                // Empty pieces come from a leading, trailing or doubled slash and are skipped, so
                // "a//b/" is treated like "/a/b".
                if (name == "") continue;
                try
                {
                    // The lookup failing with a CMIS exception is taken to mean the folder is
                    // absent. The parent, parentpath, already exists at this point, because
                    // earlier iterations found or created it.
                    folder = (IFolder)session.GetObjectByPath(parentpath + name);
                }
                catch (CmisBaseException)
                {
                    // The parent is fetched by its own path because the new folder must be created
                    // through the parent's IFolder.
                    folder = (IFolder)session.GetObjectByPath(parentpath);
                    // Create folder
                    Dictionary<string, object> foldprop = new Dictionary<string, object>();
                    foldprop["cmis:name"] = name;
                    // Creates a plain folder of the base cmis:folder type named after the segment.
                    foldprop["cmis:objectTypeId"] = "cmis:folder";
                    try
                    {
                        IFolder newfolder = folder.CreateFolder(foldprop);
                        Console.WriteLine("        Folder Created: " + newfolder.Id);
                    }
                    catch (CmisBaseException ex)
                    {
                        descerror = "CmisBaseException: " + ex.Message;
                        return false;
                    }
                }

                // parentpath keeps a trailing slash so the next segment can be appended directly.
                // For example, "/" becomes "/a/" and then "/a/b/".
                parentpath = parentpath + name + "/";
            }

            return true;
        }

        #region Upload Document

        /// <summary>
        /// Uploads one file and writes its upload element, echoing the node's src, dest, doc_p and
        /// file_p and adding result, desc, id, updated or ignored. dest is split into a folder path
        /// and a document name, and the folder is found or created. An existing document is deleted
        /// or kept according to ExistAction; the new document then gets linked_props and
        /// linked_aspects. The caller must have an element open, and every path closes upload.
        /// Returns 1 for success and for failures recorded in the element, and -1 only for a CMIS
        /// exception from the outer try.
        /// </summary>
        public static int UploadDocument(XmlTextWriter xmlw, ISession session, XmlNode upload, string ExistAction, string DocumentType, string sVersioningState, ref string descerror)
        {
            string p_src = "";
            XmlAttribute a_src = upload.Attributes.GetNamedItem("src") as XmlAttribute;
            if (a_src != null)
                p_src = a_src.Value;

            string p_dest = "";
            XmlAttribute a_dest = upload.Attributes.GetNamedItem("dest") as XmlAttribute;
            if (a_dest != null)
                p_dest = a_dest.Value;

            string p_docproperty = "";
            XmlAttribute a_docproperty = upload.Attributes.GetNamedItem("doc_p") as XmlAttribute;
            if (a_docproperty != null)
                p_docproperty = a_docproperty.Value;

            string p_fileproperty = "";
            XmlAttribute a_fileproperty = upload.Attributes.GetNamedItem("file_p") as XmlAttribute;
            if (a_fileproperty != null)
                p_fileproperty = a_fileproperty.Value;

            // Lowercasing makes "Overwrite" and "OVERWRITE" match "overwrite"; any other value,
            // including empty, leaves an existing document in place.
            ExistAction = ExistAction.ToLower();

            xmlw.WriteStartElement("upload");
            xmlw.WriteAttributeString("src", p_src);
            xmlw.WriteAttributeString("dest", p_dest);
            xmlw.WriteAttributeString("doc_p", p_docproperty);
            xmlw.WriteAttributeString("file_p", p_fileproperty);

            string pathdoc = "";
            string docname = "";

            // Splits at the last slash: "x/y/z.txt" gives pathdoc "x/y" and docname "z.txt"; a
            // dest without a slash goes into the root; a dest ending in a slash leaves docname
            // empty.
            if (p_dest.LastIndexOf('/') >= 0)
            {
                pathdoc = p_dest.Substring(0, p_dest.LastIndexOf('/'));
                docname = p_dest.Substring(p_dest.LastIndexOf('/') + 1, p_dest.Length - p_dest.LastIndexOf('/') - 1);
            }
            else
            {
                pathdoc = "/";
                docname = p_dest;
            }
            // The folder is a path from the root, so "/report.pdf" goes into "/" and "a/report.pdf"
            // into "/a".
            if (!pathdoc.StartsWith("/"))
                pathdoc = "/" + pathdoc;

            Console.WriteLine("    Folder: {0}", pathdoc);
            Console.WriteLine("    Document: {0}", docname);

            // The first lookup only tests whether the folder exists; the object is fetched again
            // in the next try because CreateFolder does not return it.
            ICmisObject objFolder = null;

            try
            {
                objFolder = session.GetObjectByPath(pathdoc);
            }
            catch (CmisBaseException ex)
            {
                // The root can't be created, so a failed lookup of "/" is recorded in the element
                // and the batch continues with return 1.
                if (pathdoc == "/")
                {
                    descerror = "CmisBaseException: " + ex.Message;
                    xmlw.WriteAttributeString("result", "error");
                    xmlw.WriteAttributeString("desc", descerror);
                    Console.WriteLine(descerror);
                    xmlw.WriteEndElement();
                    return 1;
                }

                // On a folder-creation failure the element records descerror and the method still
                // returns 1, so the batch goes on with the next file.
                if (CreateFolder(session, pathdoc, ref descerror) == false)
                {
                    xmlw.WriteAttributeString("result", "error");
                    xmlw.WriteAttributeString("desc", descerror);
                    xmlw.WriteEndElement();
                    return 1;
                }

            }
            try
            {
                // Fetched again so that a folder just created by CreateFolder is picked up; a CMIS
                // exception here is handled by the outermost catch and stops the batch.
                objFolder = session.GetObjectByPath(pathdoc);

                IFolder folder = (IFolder)objFolder;

                // cmis:objectTypeId is set again below from DocumentType before the document is
                // created.
                Dictionary<string, object> docproperty = new Dictionary<string, object>();
                docproperty["cmis:name"] = docname;
                docproperty["cmis:objectTypeId"] = "cmis:document";
                

                // The file is opened inside the try, so a missing src is reported as "File not
                // found". Every return path below closes the stream itself.
                try
                {
                    System.IO.Stream fileStream = System.IO.File.OpenRead(p_src);
                    ContentStream contentStream = new ContentStream();
                    contentStream.FileName = docname;
                    // The MIME type comes from the source file's extension, not from the name the
                    // document gets on the server.
                    contentStream.MimeType = GetMimeType(p_src);
                    contentStream.Length = fileStream.Length;
                    contentStream.Stream = fileStream;

                    try
                    {
                        ICmisObject objdocex = null;
                        try
                        {
                            // TrimEnd keeps the root from doubling its slash: pathdoc "/" with
                            // docname "z.txt" gives "/z.txt", and "/x/y" gives "/x/y/z.txt".
                            string pathdocfull = pathdoc.TrimEnd('/') + "/" + docname;
                            objdocex = session.GetObjectByPath(pathdocfull);
                            if (ExistAction == "overwrite")
                            {
                                // Delete(true) removes all versions of the existing document
                                // before the new one is created, and the element is marked
                                // updated="true".
                                objdocex.Delete(true);
                                Console.ForegroundColor = ConsoleColor.Cyan;
                                xmlw.WriteAttributeString("updated", "true");
                                Console.WriteLine("        Deleting previous version: " + docname + "...");
                                Console.ForegroundColor = ConsoleColor.Green;
                            }
                            else
                            {
                                // The file is left unchanged on the server: the element gets
                                // ignored="true" and no result attribute, the stream is closed,
                                // and 1 is returned.
                                xmlw.WriteAttributeString("ignored", "true");
                                Console.WriteLine("        Already Exist, ignoring: " + docname + "...");
                                xmlw.WriteEndElement();                                
                                if (contentStream != null)
                                {
                                    contentStream.Stream.Close();
                                    contentStream.Stream.Dispose();
                                }
                                fileStream.Close();
                                return 1;
                            }
                        }
                        catch (CmisBaseException)
                        {

                        }
                        // Reached when the lookup threw a CMIS exception, which is taken as the
                        // document being absent, or after an overwrite deleted it.
                        Console.WriteLine("        Uploading: " + docname + "...");
                        if (DocumentType != "")
                            docproperty["cmis:objectTypeId"] = DocumentType;
                        else
                            docproperty["cmis:objectTypeId"] = "cmis:document";

                        // Matching is exact and case-sensitive: "Major", "Minor" and "CheckedOut"
                        // pick those states, and anything else, including "major" or empty, leaves
                        // None.
                        VersioningState verst = VersioningState.None;
                        if (sVersioningState == "Major")
                            verst = VersioningState.Major;
                        if (sVersioningState == "Minor")
                            verst = VersioningState.Minor;
                        if (sVersioningState == "CheckedOut")
                            verst = VersioningState.CheckedOut;


                        // CreateDocument sends the properties and the file content together; the
                        // content stream is read during this call.
                        IDocument newdoc = folder.CreateDocument(docproperty, contentStream, verst);
                        if (newdoc != null)
                        {
                            // sobjid starts as the new document's id and is replaced if the
                            // property update returns a document, so the aspect update targets the
                            // object that update returned.
                            string sobjid = newdoc.Id;
                            
                            // Linked properties
                            XmlNodeList nodes_props = upload.SelectNodes("linked_props/linked_prop");
                            if (nodes_props != null)
                            {
                                Dictionary<string, object> newproperties = new Dictionary<string, object>();
                                foreach (XmlNode prop in nodes_props)
                                {
                                    XmlAttribute p_name = prop.Attributes.GetNamedItem("name") as XmlAttribute;
                                    if (p_name != null)
                                    {

                                        XmlAttribute p_value = prop.Attributes.GetNamedItem("value") as XmlAttribute;
                                        if (p_value != null)
                                        {
                                            // A prefix in the value picks the type: "int:42" or
                                            // "long:42" becomes the Int64 42, "decimal:" text goes
                                            // through Convert.ToDecimal, "date:" text through
                                            // Convert.ToDateTime, and anything else is sent as the
                                            // whole string. Decimal and date parsing follow the
                                            // current culture. A value that fails to convert is
                                            // dropped without a message, and a repeated name keeps
                                            // its last value.
                                            string sval = p_value.Value;
                                            try
                                            {
                                                if (sval.Length >= 5 && sval.Substring(0, 5).Equals("date:"))
                                                {
                                                    string dateymd = sval.Substring(5, sval.Length - 5);
                                                    newproperties[p_name.Value] = Convert.ToDateTime(dateymd);
                                                }
                                                else
                                                {
                                                    if ((sval.Length >= 4 && sval.Substring(0, 4).Equals("int:")) || (sval.Length >= 5 && sval.Substring(0, 5).Equals("long:")))
                                                    {
                                                        // Taking the text after the first colon handles both
                                                        // prefixes: "int:7" and "long:7" both give "7".
                                                        string numberint = sval.Substring(sval.IndexOf(':') + 1);
                                                        newproperties[p_name.Value] = Convert.ToInt64(numberint);
                                                    }
                                                    else
                                                    {
                                                        if (sval.Length >= 8 && sval.Substring(0, 8).Equals("decimal:"))
                                                        {
                                                            string strdec = sval.Substring(8, sval.Length - 8);
                                                            newproperties[p_name.Value] = Convert.ToDecimal(strdec);
                                                        }
                                                        else
                                                        {
                                                            newproperties[p_name.Value] = p_value.Value;
                                                        }
                                                    }
                                                }

                                            }
                                            catch (System.Exception)
                                            {

                                            }
                                        }
                                    }
                                }
                                // Only the properties that converted are sent, in a single
                                // UpdateProperties call; with none, the document is left as
                                // created.
                                if (newproperties.Count >= 1)
                                {
                                    var newnewdoc = newdoc.UpdateProperties(newproperties) as IDocument;
                                    if (newnewdoc != null)
                                        sobjid = newnewdoc.Id;
                                }
                            }

                            // Aspects

                            XmlNodeList nodes_aspects = upload.SelectNodes("linked_aspects/linked_aspect");
                            if (nodes_aspects != null)
                            {
                                // Pairs with a missing name or value are skipped, and a repeated
                                // name keeps its last value.
                                Dictionary<string, string> newaspects = new Dictionary<string, string>();
                                foreach (XmlNode prop in nodes_aspects)
                                {
                                    XmlAttribute p_name = prop.Attributes.GetNamedItem("name") as XmlAttribute;
                                    if (p_name != null)
                                    {

                                        XmlAttribute p_value = prop.Attributes.GetNamedItem("value") as XmlAttribute;
                                        if (p_value != null)
                                        {
                                            newaspects[p_name.Value] = p_value.Value;
                                        }
                                    }
                                }
                                // The update runs whenever at least one linked_aspect node exists,
                                // even if none of them had both attributes, in which case the
                                // extension holds no properties.
                                if (nodes_aspects.Count >= 1)
                                {
                                    string changetoken = null;

                                    // The properties object carries no property data of its own,
                                    // only the alf:setAspects extension; it is sent through the
                                    // low-level object service, which can change sobjid and
                                    // changetoken through their ref parameters.
                                    DotCMIS.Data.Impl.Properties properties = new DotCMIS.Data.Impl.Properties();
                                    properties.Extensions = CreateData(newaspects).Extensions;
                                    session.Binding.GetObjectService().UpdateProperties(session.RepositoryInfo.Id,
                                        ref sobjid, ref changetoken, properties, null);
                                }
                            }


                            xmlw.WriteAttributeString("result", "ok");
                            // The id reported is the one CreateDocument returned, not sobjid after
                            // the updates.
                            xmlw.WriteAttributeString("id", newdoc.Id);
                            xmlw.WriteEndElement();
                            if (contentStream != null)
                            {
                                contentStream.Stream.Close();
                                contentStream.Stream.Dispose();
                            }
                            fileStream.Close();

                            return 1;
                        }
                        else
                        {
                            // A null document from CreateDocument is recorded as "CreateDocument
                            // fail" and the batch continues.
                            if (contentStream != null)
                            {
                                contentStream.Stream.Close();
                                contentStream.Stream.Dispose();
                            }
                            fileStream.Close();
                            xmlw.WriteAttributeString("result", "error");
                            xmlw.WriteAttributeString("desc", "CreateDocument fail");
                            xmlw.WriteEndElement();
                            return 1;
                        }
                    }
                    catch (CmisBaseException ex)
                    {
                        // Any CMIS error during the existence check, delete, create or property
                        // updates lands here, so a document created before a failed property
                        // update is still reported as an error with no id; the batch continues
                        // with return 1.
                        if (contentStream != null)
                        {
                            contentStream.Stream.Close();
                            contentStream.Stream.Dispose();
                        }
                        fileStream.Close();
                        
                        descerror = "CmisBaseException: " + ex.Message;
                        Console.ForegroundColor = ConsoleColor.Red;
                        Console.WriteLine(descerror);
                        Console.ForegroundColor = ConsoleColor.Green;
                        if (contentStream != null)
                        {
                            contentStream.Stream.Close();
                        }
                        xmlw.WriteAttributeString("result", "error");
                        xmlw.WriteAttributeString("desc", descerror);
                        // ErrorContent holds the server's error body, written as CDATA inside the
                        // upload element, or as escaped text when it holds a "]]>", which CDATA can't.
                        if (ex.ErrorContent != null && ex.ErrorContent.Contains("]]>"))
                            xmlw.WriteString(ex.ErrorContent);
                        else
                            xmlw.WriteCData(ex.ErrorContent);
                        xmlw.WriteEndElement();
                        return 1;
                    }
                    catch (System.Exception ex)
                    {
                        if (contentStream != null)
                        {
                            contentStream.Stream.Close();
                            contentStream.Stream.Dispose();
                        }
                        fileStream.Close();

                        // The desc holds the whole exception text, including its type and stack
                        // trace, after the dest path.
                        descerror = "SynchronizedFolder | Upload failed: " + p_dest + " " + ex;
                        Console.ForegroundColor = ConsoleColor.Red;
                        Console.WriteLine(descerror);
                        Console.ForegroundColor = ConsoleColor.Green;
                        if (contentStream != null)
                        {
                            contentStream.Stream.Close();
                        }
                        xmlw.WriteAttributeString("result", "error");
                        xmlw.WriteAttributeString("desc", descerror);
                        xmlw.WriteEndElement();
                        return 1;
                    }
                }
                catch (System.Exception ex)
                {
                    // I/O failures, such as a missing or locked src file when it is opened, are all
                    // reported as "File not found"; any other failure, such as an unreadable or
                    // absent src, by its message.
                    if (ex is System.IO.FileNotFoundException || ex is System.IO.IOException)
                    {
                        Console.ForegroundColor = ConsoleColor.Red;
                        descerror = "File not found";
                        Console.WriteLine(descerror);
                        xmlw.WriteAttributeString("result", "error");
                        xmlw.WriteAttributeString("desc", descerror);
                        xmlw.WriteEndElement();
                        Console.ForegroundColor = ConsoleColor.Green;
                        return 1;
                    }
                    descerror = ex.Message;
                    Console.WriteLine(descerror);
                    xmlw.WriteAttributeString("result", "error");
                    xmlw.WriteAttributeString("desc", descerror);
                    xmlw.WriteEndElement();
                }
            }
            catch (CmisBaseException ex)
            {
                Console.ForegroundColor = ConsoleColor.Red;
                descerror = "Connection Error: " + ex.Message;
                Console.WriteLine(descerror);

                xmlw.WriteAttributeString("result", "error");
                xmlw.WriteAttributeString("desc", descerror);
                xmlw.WriteEndElement();
                Console.ForegroundColor = ConsoleColor.Green;
                return -1;
            }
            // Reached only after the non-I/O branch of the file catch, which has already closed
            // the element.
            return 1;
        }

        #region Aspect loader

        /// <summary>
        /// Builds the extension data that carries aspect properties. It holds one alf:setAspects
        /// element containing a single alf:properties element. Under that, each pair becomes a
        /// cmis:propertyString whose propertyDefinitionId attribute is the key, with one cmis:value
        /// child holding the value. For the pair ("k", "v") that is a propertyString with
        /// propertyDefinitionId "k" and value "v". An empty dictionary yields alf:properties with
        /// no children, and every value is sent as a string.
        /// </summary>
        private static ExtensionsData CreateData(Dictionary<string, string> aspects)
        {
            ExtensionsData extensionsData = new ExtensionsData();

            extensionsData.Extensions = new List<ICmisExtensionElement>();

            // setAspects element
            CmisExtensionElement setAspects = new CmisExtensionElement()
            {
                Name = "alf:setAspects",
                Namespace = "http://www.alfresco.org",
                Children =
                new List<ICmisExtensionElement>()
                {
		            new CmisExtensionElement()
		            {
			            Name = "alf:properties",
			            Namespace = "http://www.alfresco.org",
			            Children = new List<ICmisExtensionElement>() { }
		            }
                }
            };

            foreach (KeyValuePair<string, string> aspect in aspects)
            {
                // Children[0] is the alf:properties element created above, so every pair lands
                // under it.
                IList<ICmisExtensionElement> props = setAspects.Children[0].Children;
                CmisExtensionElement alfasp = new CmisExtensionElement()
                {
                    Name = "cmis:propertyString",
                    Namespace = "http://docs.oasis-open.org/ns/cmis/core/200908/",
                    Attributes = new Dictionary<string, string>() { { "propertyDefinitionId", aspect.Key } },
                    Children = new List<ICmisExtensionElement>()
                    {
                        new CmisExtensionElement()
                        {
                            Name = "cmis:value",
                            Namespace = "http://docs.oasis-open.org/ns/cmis/core/200908/",
                            Value = aspect.Value
                        }
                    }
                };
                props.Add(alfasp);
            }
            // The finished element is added once, after the loop, so the list holds exactly one
            // extension.
            extensionsData.Extensions.Add(setAspects);
            return extensionsData;
        }

        #endregion
        #endregion
        #endregion
    }
}
