// The game's namespaces that src files import but use nothing from.
namespace ai { }
namespace ai.behavible { }
namespace AssemblyCSharp { }
namespace BattleClass { }
namespace DataReport { }
namespace DropItemEnum { }
namespace Global { }
namespace Logic { }
namespace NS_AI { }
namespace NS_WarInfo { }
namespace T1NetWork { }
namespace Tutorial { }
namespace TUTU { }
