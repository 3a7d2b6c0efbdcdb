/*
 * Saves EditScenesScript1.RouletteTemplateList to Template.xml in the persistent data folder and
 * loads it back. The file holds a Templates root with one Template element named templateID, whose
 * Item children carry each entry's text in a name attribute.
 */
using UnityEngine;
using System.Xml;
using System.IO;

public class XMLScript {
	
	
	
	public static void SaveTemplateList(){
		  XmlDocument doc=new XmlDocument();
		  XmlDeclaration decl= doc.CreateXmlDeclaration("1.0","utf-8","yes");
		  doc.AppendChild(decl);
		  XmlNode root=doc.CreateElement("Templates");
		  
		  XmlElement templateElement=doc.CreateElement("Template");		   
		  templateElement.SetAttribute("name","templateID");		   
		  root.AppendChild(templateElement);
		  // Entries are written with ToString and read back with int.Parse, so each must be an
		  // integer.
		  for(int j=0;j<EditScenesScript1.RouletteTemplateList.Count;j++){
               XmlElement e=doc.CreateElement("Item");
		       e.SetAttribute("name",EditScenesScript1.RouletteTemplateList[j].ToString());	   
			   templateElement.AppendChild(e);	
		   }
		  doc.AppendChild(root);
		  //保存XML文件
		  doc.Save(Application.persistentDataPath+"//Template.xml");
	}
	

	/// <summary>
	/// With no file the list is left untouched. Otherwise it is cleared and refilled, in order,
	/// from the Items of every Template element.
	/// </summary>
	public static void LoadTemplateList(){
		//文件不存在直接返回.
		if(!File.Exists(Application.persistentDataPath+"//Template.xml")){
			
			return;
		}	
		 FileStream fs=new FileStream(Application.persistentDataPath+"//Template.xml",FileMode.Open,FileAccess.Read,FileShare.Read);
		//用FileStream获取文件，然后将它加载到XmlTextReader中
		XmlTextReader reader=new XmlTextReader(fs);
		// A null resolver keeps the reader from fetching external resources named in the file.
		reader.XmlResolver=null;
		  EditScenesScript1.RouletteTemplateList.Clear();
		XmlDocument doc=new XmlDocument();	
		doc.Load(reader);
		// Closing the reader also closes the FileStream it wraps.
		reader.Close();
		
		//初步查找到根节点.
		XmlNode node=doc.SelectSingleNode("Templates");
		
		XmlNodeList templateNodes=node.ChildNodes;
		foreach(XmlNode templateNode in templateNodes)
		{
		
		//解析名为Template的节点.
		XmlElement templateElement=(XmlElement)templateNode;
		
		//通过相应的Template节点，获得其子集节点
		XmlNodeList itemNodes=templateElement.ChildNodes;
		
		foreach(XmlNode itemNode in itemNodes)
		{
			   XmlElement itemElement=(XmlElement)itemNode;
		     EditScenesScript1.RouletteTemplateList.Add(int.Parse(itemElement.GetAttribute("name")));		
			
		}	
		
		}
		Debug.Log("path "+Application.persistentDataPath);
	}
	
	
}
