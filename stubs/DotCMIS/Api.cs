// Stand-in for Apache Chemistry's DotCMIS client library (its public types and interfaces), which
// the registry doesn't serve. Only the members that jallavik calls are here; the work is done
// by the folder repository in FolderRepository.cs.
using System;
using System.Collections.Generic;
using System.IO;
using DotCMIS.Binding;
using DotCMIS.Data;
using DotCMIS.Data.Extensions;
using DotCMIS.Enums;

namespace DotCMIS
{
    /// <summary>
    /// The key values are short strings here, while DotCMIS's constants carry the
    /// org.apache.chemistry.dotcmis prefix (org.apache.chemistry.dotcmis.user, for example).
    /// </summary>
    public static class SessionParameter
    {
        public const string User = "user";
        public const string Password = "password";
        public const string BindingType = "binding";
        /// <summary>In this stand-in: the folder that holds the repositories.</summary>
        public const string AtomPubUrl = "atompub.url";
    }

    public static class BindingType
    {
        public const string AtomPub = "atompub";
    }
}

namespace DotCMIS.Enums
{
    public enum VersioningState { None, Major, Minor, CheckedOut }
}

namespace DotCMIS.Exceptions
{
    public class CmisBaseException : Exception
    {
        /// <summary>
        /// ErrorContent always repeats the message here, whereas DotCMIS's constructor that takes
        /// only a message leaves ErrorContent null.
        /// </summary>
        public CmisBaseException(string message) : base(message) { ErrorContent = message; }

        /// <summary>The error body the repository sent.</summary>
        public string ErrorContent { get; }
    }
}

namespace DotCMIS.Data.Extensions
{
    public interface ICmisExtensionElement
    {
        string Name { get; }
        string Namespace { get; }
        string Value { get; }
        IDictionary<string, string> Attributes { get; }
        IList<ICmisExtensionElement> Children { get; }
    }

    public class CmisExtensionElement : ICmisExtensionElement
    {
        public string Name { get; set; }
        public string Namespace { get; set; }
        public string Value { get; set; }
        public IDictionary<string, string> Attributes { get; set; }
        public IList<ICmisExtensionElement> Children { get; set; }
    }
}

namespace DotCMIS.Data
{
    public interface IExtensionsData
    {
        IList<ICmisExtensionElement> Extensions { get; set; }
    }

    public interface IProperties : IExtensionsData { }

    public interface IAllowableActions : IExtensionsData
    {
        HashSet<string> Actions { get; }
    }

    public interface IRepositoryInfo
    {
        string Id { get; }
        string Name { get; }
        string VendorName { get; }
        string ProductName { get; }
        string ProductVersion { get; }
    }

    public interface IContentStream
    {
        string FileName { get; }
        string MimeType { get; }
        long? Length { get; }
        Stream Stream { get; }
    }
}

namespace DotCMIS.Data.Impl
{
    public class ExtensionsData : IExtensionsData
    {
        public IList<ICmisExtensionElement> Extensions { get; set; }
    }

    public class Properties : ExtensionsData, IProperties { }

    public class AllowableActions : ExtensionsData, IAllowableActions
    {
        public HashSet<string> Actions { get; set; }
    }

    public class ContentStream : IContentStream
    {
        public string FileName { get; set; }
        public string MimeType { get; set; }
        public long? Length { get; set; }
        public Stream Stream { get; set; }
    }
}

namespace DotCMIS.Binding
{
    public interface ICmisBinding
    {
        IObjectService GetObjectService();
    }

    public interface IObjectService
    {
        void UpdateProperties(string repositoryId, ref string objectId, ref string changeToken, IProperties properties, IExtensionsData extension);
    }
}

namespace DotCMIS.Client
{
    public interface IRepository : IRepositoryInfo
    {
        ISession CreateSession();
    }

    public interface ISession
    {
        IRepositoryInfo RepositoryInfo { get; }
        ICmisBinding Binding { get; }
        IFolder GetRootFolder();
        ICmisObject GetObjectByPath(string path);
    }

    public interface IObjectType { }

    public interface ICmisObject
    {
        string Id { get; }
        string Name { get; }
        IObjectType BaseType { get; }
        string CreatedBy { get; }
        DateTime? CreationDate { get; }
        void Delete(bool allVersions);
    }

    public interface IFileableCmisObject : ICmisObject { }

    public interface ITree<T>
    {
        T Item { get; }
        IList<ITree<T>> Children { get; }
    }

    public interface IFolder : IFileableCmisObject
    {
        string Path { get; }
        IAllowableActions AllowableActions { get; }
        IList<ITree<IFileableCmisObject>> GetFolderTree(int depth);
        IFolder CreateFolder(IDictionary<string, object> properties);
        IDocument CreateDocument(IDictionary<string, object> properties, IContentStream contentStream, VersioningState? versioningState);
    }

    public interface IDocument : IFileableCmisObject
    {
        ICmisObject UpdateProperties(IDictionary<string, object> properties);
    }
}
