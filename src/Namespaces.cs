// Namespaces that the sources only name in `using` lines and never use qualified. They have to exist
// for those lines to bind; nothing in the game puts a type into them.

namespace ServerDataDefine { }
namespace Constant { }
namespace Stores { }
namespace Ik { }
namespace UI { }
namespace Utility { }
namespace Server { }
namespace Miscellaneous { }
namespace R2D { }
namespace GameParameter { }
namespace GameParameter.NonGameParameter { }
namespace rungame { }
namespace BasicMonoSystem { }
namespace IAP { }
namespace Stamina { }
namespace Ball { }
namespace EventBoss { }
namespace Save { }
namespace SharedEvent { }
namespace ObjectSerializeExtension { }
namespace DecimalExt { }
namespace ItemData { }
namespace ProcessorFactory { }
namespace BI2 { }
namespace Belvonix.Localize { }
