// Namespaces of the larger program's other assemblies that files here import and take nothing
// from (frmAbout, DataTransfer, frmMarkUndeliverable, frmPersonFunction, frmBuisnesshours).
// Declared empty so those using directives resolve.
namespace TorreVan.GlobalProviders { }
namespace PELSANIA.TorreVan.PPC.UIControls { }
namespace PELSANIA.TorreVan.PPC.Software.ReportEngine { }
namespace PELSANIA.TorreVan.PPC.DBModule { }
namespace PELSANIA.TorreVan.ClientComponents.PPC { }
