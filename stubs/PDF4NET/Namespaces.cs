// Stand-in for O2S.Components.PDF4NET: namespaces that the callers import and take nothing from.
// A namespace of a referenced assembly is only seen through a type in it.
namespace O2S.Components.PDF4NET.Graphics.Filters { internal static class Imported { } }
namespace O2S.Components.PDF4NET.Graphics.Text { internal static class Imported { } }
namespace O2S.Components.PDF4NET.Graphics.Shapes { internal static class Imported { } }
namespace O2S.Components.PDF4NET.Graphics.Resources { internal static class Imported { } }
namespace O2S.Components.PDF4NET.Logging { internal static class Imported { } }
namespace O2S.Components.PDF4NET.DocumentAssembly { internal static class Imported { } }
