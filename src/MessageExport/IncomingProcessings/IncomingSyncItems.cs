/*
 * Keeps a list of incoming mail items and a last-sync time per account, stored as XML in
 * NewMails.xml under the data folder. Load replaces both in-memory lists from the file, and Save
 * rewrites the whole file from them; CheckFile runs first in both to create the folder and a stub
 * file. Add skips duplicates and raises NewMailReceived only for new items. SetSyncTime moves an
 * account's time forward, drops that account's older items and saves. Account ids are the EntryIDs
 * of each Outlook store's Inbox.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Collections.Generic;
using System.IO;

using System.Xml;

using Microsoft.Office.Interop.Outlook;

using MessageExport;
using MessageCenter.Utils;

namespace MessageExport.IncomingProcessings
{	
	/// <summary>
	/// One received message as tracked here; Contains treats two items as the same when their
	/// EntryIDs match, or when both ReceivedTime and SenderSubject match.
	/// </summary>
	public class IncomingSyncItem
	{			
		public string EntryID;
		/// <summary>
		/// Persisted as DateTime ticks in the receivedtime attribute.
		/// </summary>
		public System.DateTime ReceivedTime;
		public string SenderSubject;
		public string AccountID;
		
		public IncomingSyncItem()
		{						
		}				
	}
	
	public class IncomingSyncItems
	{			
		//////////////////////////
		#region new mail received event
		/// <summary>
		/// New mail received event handler.
		/// </summary>
		public delegate void NewMailReceivedHandler(object sender, IncomingSyncItem e);   
		
		/// <summary>
		/// New mail received event.
		/// </summary>
		public event NewMailReceivedHandler NewMailReceived;
		#endregion new mail received event
		//////////////////////////
		
		public List<IncomingSyncItem> Items;
		
		/// <summary>
		/// Holds one entry per account, matched by AccountID in SetSyncTime; Load and
		/// InitializeSyncTimesAccounts both clear it before filling it.
		/// </summary>
		public List<SyncTime> SyncTimes;
				
		public IncomingSyncItems()
		{		
			Items = new List<IncomingSyncItem>();
			SyncTimes = new List<SyncTime>();
		}
		
		private string DirectoryName
		{
			get
			{
				return MessageCenter.Utils.Folders.GetDataFolder();
			}
		}
		
		public string FileName
		{
			get 
			{ 					
				return Path.Combine(DirectoryName, "NewMails.xml");					
			} 
		}
		
		/// <summary>
		/// Returns false if the folder or file cannot be created, and any exception also becomes
		/// false. A new file holds only an XML declaration and an empty SyncDetails root, which
		/// Load reads as zero items.
		/// </summary>
		private bool CheckFile(){
			try{
				if(!Directory.Exists(DirectoryName)){
					Directory.CreateDirectory(DirectoryName);
				}

				if(!File.Exists(FileName)){
					
					XmlDocument doc = new XmlDocument();
					XmlDeclaration xmldecl = doc.CreateXmlDeclaration("1.0", "UTF-8", null);	
					XmlElement root = doc.CreateElement("SyncDetails");
					doc.AppendChild(root);
					doc.InsertBefore(xmldecl, root);	
					doc.Save(FileName);
					
					if(!File.Exists(FileName)){
				    	return false;
				    }			
				}
			}		
			catch{
				return false;
			}
			
			return true;
		}		
			
		public void Load()
		{				
			// The lists are cleared even when the file check fails, so a failed Load leaves both
			// empty.
			Items.Clear();
			SyncTimes.Clear();
			
			if(CheckFile()){
				
				XmlDocument doc = new XmlDocument();
				if(doc != null){

					// With no resolver, DTDs or external entities named in the file are not
					// fetched while parsing.
					doc.XmlResolver = null;
					// Parse errors are not caught here and reach the caller. The root name is not
					// checked, so both the stub's SyncDetails and Save's syncdetails load.
					doc.Load(FileName);	
					XmlNode root = doc.DocumentElement;

					foreach(XmlNode node in root){
						
						if(node.Name == "synctimes"){														
							
							foreach(XmlNode timeNode in node){						
								
								SyncTime time = new SyncTime();
								
								// An empty text leaves LatestTime at its default, and an
								// unparseable one leaves tick at 0, so LatestTime becomes
								// DateTime.MinValue instead of raising an error.
								if(timeNode.InnerText != null && timeNode.InnerText != string.Empty){																				
									long tick;
									Int64.TryParse(timeNode.InnerText, out tick);
									time.LatestTime = new DateTime(tick);
								}
								if(timeNode.Attributes["accountid"] != null){
									time.AccountID = timeNode.Attributes["accountid"].Value;
								}
								
								SyncTimes.Add(time);				
							
								time = null;
							}
						}
						else if(node.Name == "syncitems"){
						
							foreach(XmlNode itemNode in node){
								IncomingSyncItem item = new IncomingSyncItem();
								item.EntryID = itemNode.InnerText.Trim();
								if(itemNode.Attributes["receivedtime"] != null){
									// Unlike synctime, a non-numeric receivedtime throws a
									// FormatException out of Load.
									long tick=Convert.ToInt64(itemNode.Attributes["receivedtime"].Value);
									item.ReceivedTime = new DateTime(tick);							
								}
								if(itemNode.Attributes["sendersubj"] != null){
									item.SenderSubject = itemNode.Attributes["sendersubj"].Value;
								}
								if(itemNode.Attributes["accountid"] != null){
									item.AccountID = itemNode.Attributes["accountid"].Value;
								}
								
								Items.Add(item);
								item = null;
							}
						}
					}
					
					root = null;
					doc = null;					
				}
			}																
		}
		
		public void Save()
		{
			// Nothing is written if the file check fails.
			if(CheckFile()){
				XmlDocument oXmlDoc = new XmlDocument();
				if(oXmlDoc != null){
					
					XmlDeclaration xmldecl = oXmlDoc.CreateXmlDeclaration("1.0", "UTF-8", null);						
					
					// The document is rebuilt entirely from memory and overwrites the file, so
					// items removed from the lists disappear from disk on the next Save.
					XmlElement root = oXmlDoc.CreateElement("syncdetails");
					oXmlDoc.AppendChild(root);
					
					XmlElement syncTimesRoot = oXmlDoc.CreateElement("synctimes");
					foreach(SyncTime time in this.SyncTimes){
						XmlElement timeElement = oXmlDoc.CreateElement("synctime");
						timeElement.InnerText = time.LatestTime.Ticks.ToString();
						XmlAttribute accountAttr = oXmlDoc.CreateAttribute("accountid"); 
						accountAttr.Value = time.AccountID;
						timeElement.Attributes.Append(accountAttr);
						syncTimesRoot.AppendChild(timeElement);
					}
					
					root.AppendChild(syncTimesRoot);
					
					XmlElement syncItemsRoot = oXmlDoc.CreateElement("syncitems");
					foreach(IncomingSyncItem item in this.Items){						
						XmlElement itemElement = oXmlDoc.CreateElement("item");						
						XmlAttribute timeAttribute = oXmlDoc.CreateAttribute("receivedtime"); 
						timeAttribute.Value = item.ReceivedTime.Ticks.ToString();
						itemElement.Attributes.Append(timeAttribute);
						XmlAttribute accountAttribute = oXmlDoc.CreateAttribute("accountid"); 
						accountAttribute.Value = item.AccountID;
						itemElement.Attributes.Append(accountAttribute);
						XmlAttribute subjAttribute = oXmlDoc.CreateAttribute("sendersubj");
						subjAttribute.Value = item.SenderSubject;
						itemElement.Attributes.Append(subjAttribute);
						itemElement.InnerText = item.EntryID;
						syncItemsRoot.AppendChild(itemElement);
					}
					
					root.AppendChild(syncItemsRoot);					
					
					oXmlDoc.InsertBefore(xmldecl, root);				
					oXmlDoc.Save(FileName);
					
					oXmlDoc = null;
				}
			}
		}
		
		/// <summary>
		/// For example, an item with a new EntryID but the same received time and sender/subject as
		/// a stored one counts as present.
		/// </summary>
		public bool Contains(IncomingSyncItem item){
			
			foreach(IncomingSyncItem itm in Items){
				if(item.EntryID == itm.EntryID){ 
					return true;
				}
				if((item.ReceivedTime == itm.ReceivedTime) && (item.SenderSubject == itm.SenderSubject)){ 				
					return true;
				}
			}
			return false;				
		}
		
		/// <summary>
		/// Items that Contains reports as present are ignored silently. The list is not saved here,
		/// so the caller must call Save to persist new items.
		/// </summary>
		public void Add(IncomingSyncItem itemToAdd)
		{					
			if(!Contains(itemToAdd)){ 							
				Items.Add(itemToAdd);
				
				if(NewMailReceived != null){ 
					NewMailReceived(this,itemToAdd);
				}
			}				
		}
		
		/// <summary>
		/// Removes only the first item with that EntryID; unknown ids are ignored.
		/// </summary>
		public void Remove(string entryID){
			
			int indexToRemove = -1;
			foreach(IncomingSyncItem item in Items){
				if(item.EntryID == entryID){
					indexToRemove = Items.IndexOf(item);
					break;						
				}
			}
			
			if(indexToRemove != -1){
				Items.RemoveAt(indexToRemove);
			}			
		}
		
		public void RemoveByTime(DateTime dateTime, string accountID){
			dateTime = dateTime.AddSeconds(0);
			// Matches are collected first because removing from Items while enumerating it would
			// throw InvalidOperationException.
			List<IncomingSyncItem> MarkDeleted = new List<IncomingSyncItem>();
			foreach (IncomingSyncItem item in Items){
				if (accountID == item.AccountID){ 
					// Removes only strictly older items: with dateTime 10:00, an item received at
					// 09:59 is removed and one at exactly 10:00 is kept. Items of other accounts
					// are untouched.
					if (item.ReceivedTime < dateTime){
						MarkDeleted.Add(item);
					}
				}
			}
			foreach(IncomingSyncItem item in MarkDeleted){ 
				Items.Remove(item);
			}
		}
			
		/// <summary>
		/// Returns the Inbox EntryID of each store, the same ids used as AccountID; the list is
		/// empty if OutlookApp is null.
		/// </summary>
		public List<string> GetAccountsIds(Microsoft.Office.Interop.Outlook._Application OutlookApp){
						
			List<string> list = new List<string>();
			Microsoft.Office.Interop.Outlook.NameSpace ns = null;
			Microsoft.Office.Interop.Outlook.Stores stores = null;
			
			try
			{
				if (OutlookApp == null) { return list; }
				ns = OutlookApp.GetNamespace("MAPI");
				if (ns != null){
					stores = ns.Stores;
					if (stores != null) {
						int total = stores.Count;
						// Outlook collections are 1-based, so x runs from 1 to Count inclusive.
						for (int x = 1; x <= total; x ++){
							Microsoft.Office.Interop.Outlook.Store oStore = stores[x];
							if (oStore != null) {
								Microsoft.Office.Interop.Outlook.MAPIFolder folderdefault = oStore.GetDefaultFolder(Microsoft.Office.Interop.Outlook.OlDefaultFolders.olFolderInbox);
								if (folderdefault != null) { 
									list.Add(folderdefault.EntryID); 
									// Each COM wrapper is released right after its id is read
									// instead of waiting for garbage collection.
									if (Marshal.IsComObject(folderdefault)) Marshal.ReleaseComObject(folderdefault);
								}
								if (Marshal.IsComObject(oStore)) Marshal.ReleaseComObject(oStore);
							}
						}
					}
				}				
			}
			catch {
				// Any exception ends the scan; ids collected before it are still returned.
				using(Log log = new Log("IncomingSyncItems.GetAccountsIds"))
					log.Warning("Outlook Store is null");
			}
			finally
			{
				if (ns != null && Marshal.IsComObject(ns)) {
					Marshal.ReleaseComObject(ns);
				}
				if (stores != null && Marshal.IsComObject(stores)) {
					Marshal.ReleaseComObject(stores);
				}
			}
			return list;
		}
			
		/// <summary>
		/// Replaces SyncTimes with one entry per store Inbox, all starting at the given time.
		/// SyncTimes stays empty if OutlookApp is null and is left partly filled if a store throws.
		/// </summary>
		public void InitializeSyncTimesAccounts(DateTime time, Microsoft.Office.Interop.Outlook._Application OutlookApp)
		{	
			this.SyncTimes.Clear();
			Microsoft.Office.Interop.Outlook.NameSpace ns = null;
			Microsoft.Office.Interop.Outlook.Stores stores = null;
			
			try
			{
			if (OutlookApp == null) { return; }
			ns = OutlookApp.GetNamespace("MAPI");
			if (ns != null){
				stores = ns.Stores;
				if (stores != null){
					int total = stores.Count;
					for (int x = 1; x <= total; x ++){
						Microsoft.Office.Interop.Outlook.Store oStore = stores[x];
						if (oStore != null) {
							Microsoft.Office.Interop.Outlook.MAPIFolder folder = oStore.GetDefaultFolder(Microsoft.Office.Interop.Outlook.OlDefaultFolders.olFolderInbox);
							if (folder!=null) {
								SyncTime time_ = new SyncTime();
								time_.AccountID = folder.EntryID;
								time_.LatestTime = time;
								this.SyncTimes.Add(time_);	
								if (Marshal.IsComObject(folder)) Marshal.ReleaseComObject(folder);
							}
							if (Marshal.IsComObject(oStore)) Marshal.ReleaseComObject(oStore);
						}
					}
				}
			}
			}
			catch {
				using(Log log = new Log("IncomingSyncItems.InitializeSyncTimesAccounts"))
					log.Warning("Outlook Store is null");
			}
			finally
			{
				if (ns != null && Marshal.IsComObject(ns)) { Marshal.ReleaseComObject(ns); }
				if (stores != null && Marshal.IsComObject(stores)) { Marshal.ReleaseComObject(stores); }
			}
		}
		
		/// <summary>
		/// Updates only the first entry with a matching AccountID and drops that account's items
		/// received before the new time. An unknown account changes nothing, but the file is still
		/// saved.
		/// </summary>
		public void SetSyncTime(DateTime time, string accountID)
		{
			foreach(SyncTime timeInSyncTimes in this.SyncTimes)
			{
				if(timeInSyncTimes.AccountID == accountID)
				{
					timeInSyncTimes.LatestTime = time;
					this.RemoveByTime(time, accountID);
					break;
				}
			}			
			
			this.Save();
		}		
	}

	/// <summary>
	/// SyncTime class
	/// </summary>
	public class SyncTime
	{
		/// <summary>
		/// Inbox EntryID of the account's store, as set by InitializeSyncTimesAccounts.
		/// </summary>
		public string AccountID;
		/// <summary>
		/// When SetSyncTime sets this value, the account's items received earlier are removed.
		/// </summary>
		public DateTime LatestTime;
		public SyncTime(){}		
	}	
}
