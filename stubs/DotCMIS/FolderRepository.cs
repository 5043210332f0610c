// Stand-in for Apache Chemistry's DotCMIS client (session and objects) and for the CMIS server it
// talks to: a repository kept in a folder on this machine. The AtomPub URL names the host folder;
// each subfolder of it is one repository (its folder name is its id and name). Folders are
// folders and documents are files; beside each document, "<name>.cmis.xml" keeps its type,
// versioning state, properties and aspect properties. An object's id is its path in the repository.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml;
using DotCMIS.Binding;
using DotCMIS.Data;
using DotCMIS.Data.Extensions;
using DotCMIS.Data.Impl;
using DotCMIS.Enums;
using DotCMIS.Exceptions;

namespace DotCMIS.Client.Impl
{
    public class SessionFactory
    {
        public static SessionFactory NewInstance()
        {
            return new SessionFactory();
        }

        /// <summary>One repository per subfolder of the host folder, in ordinal order of name.</summary>
        public IList<IRepository> GetRepositories(IDictionary<string, string> parameters)
        {
            string host, user;
            parameters.TryGetValue(SessionParameter.AtomPubUrl, out host);
            parameters.TryGetValue(SessionParameter.User, out user);
            // DotCMIS requests the AtomPub service document at this URL; here the value is only a
            // local folder and nothing goes over the network. The password and binding type are
            // never read.
            if (string.IsNullOrEmpty(host) || !Directory.Exists(host))
                throw new CmisBaseException("Repository folder not found: " + host);
            return Directory.GetDirectories(host).OrderBy(d => d, StringComparer.Ordinal)
                .Select(d => (IRepository)new Repository(d, user)).ToList();
        }
    }

    class Repository : IRepository
    {
        internal readonly string Location, User;

        internal Repository(string folder, string user)
        {
            Location = folder;
            User = user;
        }

        public string Id => System.IO.Path.GetFileName(Location);
        public string Name => Id;
        public string VendorName => "DotCMIS stand-in";
        public string ProductName => "Folder repository";
        public string ProductVersion => typeof(Repository).Assembly.GetName().Version.ToString();

        public ISession CreateSession()
        {
            return new Session(this);
        }
    }

    class Session : ISession, ICmisBinding, IObjectService
    {
        internal readonly Repository Repository;

        internal Session(Repository repository)
        {
            Repository = repository;
        }

        public IRepositoryInfo RepositoryInfo => Repository;
        public ICmisBinding Binding => this;

        public IFolder GetRootFolder()
        {
            return (IFolder)GetObject("/");
        }

        /// <summary>A path starts with "/" and may end with one, so "/a/b/" is "/a/b"; an empty name
        /// within it, as in "//a", names nothing.</summary>
        public ICmisObject GetObjectByPath(string path)
        {
            if (path == null || !path.StartsWith("/"))
                throw new CmisBaseException("Path must start with '/': " + path);
            string id = path.Length > 1 && path.EndsWith("/") ? path.Substring(0, path.Length - 1) : path;
            if (id != "/" && id.Substring(1).Split('/').Contains(""))
                throw new CmisBaseException("Object not found: " + path);
            return GetObject(id);
        }

        internal ICmisObject GetObject(string id)
        {
            string full = LocalPath(id);
            if (Directory.Exists(full))
                return new Folder(this, id);
            if (File.Exists(full) && !full.EndsWith(Document.RecordSuffix))
                return new Document(this, id);
            // Every error in this stub is a plain CmisBaseException, whereas DotCMIS raises
            // subclasses such as CmisObjectNotFoundException or CmisConstraintException, so
            // handlers for those types never see these errors.
            throw new CmisBaseException("Object not found: " + id);
        }

        internal string LocalPath(string id)
        {
            return System.IO.Path.Combine(Repository.Location, id.TrimStart('/'));
        }

        public IObjectService GetObjectService()
        {
            return this;
        }

        /// <summary>Sets the aspect properties that an alf:setAspects extension carries.</summary>
        public void UpdateProperties(string repositoryId, ref string objectId, ref string changeToken, IProperties properties, IExtensionsData extension)
        {
            // DotCMIS's object service sends everything to the server, which may change both ref
            // values. This one reads only alf:setAspects extensions from properties: ordinary
            // properties and the extension argument are ignored, and objectId and changeToken stay
            // as they were.
            if (repositoryId != Repository.Id)
                throw new CmisBaseException("Repository not found: " + repositoryId);
            Document document = GetObject(objectId) as Document;
            if (document == null)
                throw new CmisBaseException("Not a document: " + objectId);
            DocumentRecord record = DocumentRecord.Load(document.RecordPath);
            IEnumerable<ICmisExtensionElement> setAspects = (properties.Extensions ?? new List<ICmisExtensionElement>()).Where(e => e.Name == "alf:setAspects");
            foreach (ICmisExtensionElement aspectProperties in setAspects.SelectMany(e => e.Children).Where(e => e.Name == "alf:properties"))
                foreach (ICmisExtensionElement property in aspectProperties.Children)
                    record.Aspects[property.Attributes["propertyDefinitionId"]] = property.Children.Where(c => c.Name == "cmis:value").Select(c => c.Value).FirstOrDefault();
            record.Save(document.RecordPath);
        }
    }

    public class FolderType : IObjectType { }

    public class DocumentType : IObjectType { }

    abstract class CmisObject : IFileableCmisObject
    {
        protected readonly Session session;

        protected CmisObject(Session session, string id)
        {
            this.session = session;
            Id = id;
        }

        public string Id { get; }
        public string Name => Id == "/" ? session.Repository.Id : System.IO.Path.GetFileName(Id);
        public abstract IObjectType BaseType { get; }
        public virtual string CreatedBy => session.Repository.User;
        /// <summary>
        /// Taken from the file's creation time, not from a cmis:creationDate property, so a value
        /// kept in a document's record is not used.
        /// </summary>
        public DateTime? CreationDate => File.GetCreationTime(LocalPath);
        internal string LocalPath => session.LocalPath(Id);
        public abstract void Delete(bool allVersions);

        /// <summary>Checks a new child's cmis:name and gives the child's id.</summary>
        internal string NewChildId(IDictionary<string, object> properties)
        {
            object name;
            properties.TryGetValue("cmis:name", out name);
            string sname = name as string;
            if (string.IsNullOrEmpty(sname) || sname.Contains("/") || sname.EndsWith(Document.RecordSuffix))
                throw new CmisBaseException("Invalid name: " + sname);
            string id = (Id == "/" ? "" : Id) + "/" + sname;
            string full = session.LocalPath(id);
            if (File.Exists(full) || Directory.Exists(full))
                throw new CmisBaseException("Object already exists: " + id);
            return id;
        }
    }

    class Folder : CmisObject, IFolder
    {
        internal Folder(Session session, string id) : base(session, id) { }

        public override IObjectType BaseType => new FolderType();
        public string Path => Id;

        public IAllowableActions AllowableActions
        {
            get
            {
                HashSet<string> actions = new HashSet<string> { "canGetProperties", "canGetChildren", "canGetFolderTree" };
                if (Id != "/")
                    actions.Add("canGetFolderParent");
                if ((File.GetAttributes(LocalPath) & FileAttributes.ReadOnly) == 0)
                {
                    actions.UnionWith(new[] { "canCreateDocument", "canCreateFolder" });
                    if (Id != "/")
                        actions.Add("canDeleteObject");
                }
                return new AllowableActions { Actions = actions };
            }
        }

        /// <summary>The subfolders, depth levels down (-1 for all).</summary>
        public IList<ITree<IFileableCmisObject>> GetFolderTree(int depth)
        {
            // CMIS rejects depth 0, but here depth 0 recurses with -1 and gives the whole tree, as
            // -1 does.
            return Directory.GetDirectories(LocalPath).OrderBy(d => d, StringComparer.Ordinal).Select(d =>
            {
                Folder child = new Folder(session, (Id == "/" ? "" : Id) + "/" + System.IO.Path.GetFileName(d));
                return (ITree<IFileableCmisObject>)new Tree { Item = child, Children = depth == 1 ? null : child.GetFolderTree(depth - 1) };
            }).ToList();
        }

        public IFolder CreateFolder(IDictionary<string, object> properties)
        {
            string id = NewChildId(properties);
            Directory.CreateDirectory(session.LocalPath(id));
            return new Folder(session, id);
        }

        public IDocument CreateDocument(IDictionary<string, object> properties, IContentStream contentStream, VersioningState? versioningState)
        {
            // cmis:objectTypeId is stored without the check against type definitions that a CMIS
            // server makes.
            string id = NewChildId(properties);
            using (FileStream file = File.Create(session.LocalPath(id)))
                if (contentStream != null && contentStream.Stream != null)
                    contentStream.Stream.CopyTo(file);
            DocumentRecord record = new DocumentRecord();
            record.Properties = new Dictionary<string, object>(properties);
            object type;
            record.Type = properties.TryGetValue("cmis:objectTypeId", out type) ? type as string : "cmis:document";
            record.VersioningState = (versioningState ?? VersioningState.None).ToString();
            record.Properties["cmis:createdBy"] = session.Repository.User;
            if (contentStream != null && contentStream.MimeType != null)
                record.Properties["cmis:contentStreamMimeType"] = contentStream.MimeType;
            Document document = new Document(session, id);
            record.Save(document.RecordPath);
            return document;
        }

        /// <summary>Only an empty folder can go.</summary>
        public override void Delete(bool allVersions)
        {
            if (Id == "/" || Directory.EnumerateFileSystemEntries(LocalPath).Any())
                throw new CmisBaseException("Folder can't be deleted: " + Id);
            Directory.Delete(LocalPath);
        }
    }

    class Document : CmisObject, IDocument
    {
        internal const string RecordSuffix = ".cmis.xml";

        internal Document(Session session, string id) : base(session, id) { }

        internal string RecordPath => LocalPath + RecordSuffix;
        public override IObjectType BaseType => new DocumentType();
        public override string CreatedBy => DocumentRecord.Load(RecordPath).Properties.TryGetValue("cmis:createdBy", out object user) ? user as string : null;

        /// <summary>Keeps the given properties; a new cmis:name renames the document (and its id).</summary>
        public ICmisObject UpdateProperties(IDictionary<string, object> properties)
        {
            DocumentRecord record = DocumentRecord.Load(RecordPath);
            Document target = this;
            object name;
            if (properties.TryGetValue("cmis:name", out name) && name as string != Name)
            {
                string parentId = Id.Substring(0, Id.LastIndexOf('/'));
                target = new Document(session, ((CmisObject)session.GetObject(parentId == "" ? "/" : parentId)).NewChildId(properties));
                File.Move(LocalPath, target.LocalPath);
                File.Delete(RecordPath);
            }
            foreach (KeyValuePair<string, object> property in properties)
                record.Properties[property.Key] = property.Value;
            record.Save(target.RecordPath);
            return target;
        }

        public override void Delete(bool allVersions)
        {
            // allVersions is ignored; a document here has no versions beyond its one file.
            File.Delete(LocalPath);
            File.Delete(RecordPath);
        }
    }

    class Tree : ITree<IFileableCmisObject>
    {
        public IFileableCmisObject Item { get; set; }
        public IList<ITree<IFileableCmisObject>> Children { get; set; }
    }

    /// <summary>What is kept beside a document: type, versioning state, typed properties, aspects.</summary>
    class DocumentRecord
    {
        public string Type, VersioningState;
        public Dictionary<string, object> Properties = new Dictionary<string, object>();
        public Dictionary<string, string> Aspects = new Dictionary<string, string>();

        public static DocumentRecord Load(string path)
        {
            DocumentRecord record = new DocumentRecord();
            if (!File.Exists(path))
                return record;
            XmlDocument xml = new XmlDocument();
            xml.Load(path);
            record.Type = xml.DocumentElement.GetAttribute("type");
            record.VersioningState = xml.DocumentElement.GetAttribute("versioningState");
            foreach (XmlElement p in xml.DocumentElement.SelectNodes("property"))
                record.Properties[p.GetAttribute("name")] = p.HasAttribute("type")
                    ? Convert.ChangeType(p.InnerText, System.Type.GetType(p.GetAttribute("type")), CultureInfo.InvariantCulture) : null;
            foreach (XmlElement a in xml.DocumentElement.SelectNodes("aspect"))
                record.Aspects[a.GetAttribute("name")] = a.InnerText;
            return record;
        }

        public void Save(string path)
        {
            XmlDocument xml = new XmlDocument();
            XmlElement root = (XmlElement)xml.AppendChild(xml.CreateElement("document"));
            root.SetAttribute("type", Type);
            root.SetAttribute("versioningState", VersioningState);
            foreach (KeyValuePair<string, object> property in Properties)
            {
                XmlElement p = (XmlElement)root.AppendChild(xml.CreateElement("property"));
                p.SetAttribute("name", property.Key);
                if (property.Value == null)
                    continue;
                p.SetAttribute("type", property.Value.GetType().FullName);
                p.InnerText = property.Value is DateTime date ? date.ToString("o") : Convert.ToString(property.Value, CultureInfo.InvariantCulture);
            }
            foreach (KeyValuePair<string, string> aspect in Aspects)
            {
                XmlElement a = (XmlElement)root.AppendChild(xml.CreateElement("aspect"));
                a.SetAttribute("name", aspect.Key);
                a.InnerText = aspect.Value ?? "";
            }
            xml.Save(path);
        }
    }
}
