using ADExplorer;
using MessageExport.Properties;
using MessageExport.GUI;
using Microsoft.Office.Interop.Outlook;
using MessageCenter.Utils;
using MessageCenter.AdvPack.Entity;

namespace MessageExport.GUI
{
}
