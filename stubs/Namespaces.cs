// Stand-in for outside namespaces that the game's using lines import but take nothing from.
namespace System.Json { internal static class Placeholder { } }
namespace MM { internal static class Placeholder { } }
namespace BH { internal static class Placeholder { } }
namespace USpeedUI { internal static class Placeholder { } }
namespace SVGAMatches { internal static class Placeholder { } }
namespace TriType { internal static class Placeholder { } }
namespace com.Selrelia.Tools { internal static class Placeholder { } }
