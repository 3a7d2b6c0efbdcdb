/*
 * Saves ScrollView.RoulettesList to Roulette.xml in the persistent data folder and loads it back.
 * A Roulettes root holds one Roulette element per wheel, with name and sid attributes and one Item
 * child per label carrying the label in its name attribute. Loading rebuilds the list in file
 * order.
 */
using UnityEngine;
using System.Xml;
using System.IO;



public class LoadXMLScript : MonoBehaviour {
	public int block_num;
	
	
	
	public int sid;
	public int mid;
	public int id;
	public string[] stytleId=new string[2];
	
	//存储轮盘.
	public static void SaveRoulettesList(){
			//创建一个新的XML文档
			//创建一个xmlNode标示 xml头 "1.0" 标准格式  "utf-8"  编码方式   "yes" 是否独立
		   XmlDocument doc=new XmlDocument();
		   XmlDeclaration decl= doc.CreateXmlDeclaration("1.0","utf-8","yes");
		   doc.AppendChild(decl);
		
		   //创建一个根节点（一级）-例如 Roulettes
		   XmlNode root=doc.CreateElement("Roulettes");
		   
	
		 for(int i=0;i<ScrollView.RoulettesList.Count;i++){
		   Roulette rl=(Roulette)ScrollView.RoulettesList[i];
		   //创建二级节点
		   XmlElement rouletteElement=doc.CreateElement("Roulette");
		   
		   //给"Roulette"节点添加属性name
		   rouletteElement.SetAttribute("name",rl.name);
		   // The style id is written as text and read back with int.Parse, so both methods must
		   // keep this layout.
		   rouletteElement.SetAttribute("sid",rl.styleId.ToString());
		   root.AppendChild(rouletteElement);
	
           for(int j=0;j<rl.namesList.Count;j++){
               XmlElement e=doc.CreateElement("Item");
		       e.SetAttribute("name",(string)rl.namesList[j]);	   
			   rouletteElement.AppendChild(e);	
				}
		   }
		   
		   //把一级节点添加到返回
		   doc.AppendChild(root);
		   //保存XML文件
		   doc.Save(Application.persistentDataPath+"//Roulette.xml");
	}
	
	public static void LoadRoulettesList(){
		//文件不存在直接返回.
		if(!File.Exists(Application.persistentDataPath+"//Roulette.xml")){
			return;
		}	
		 FileStream fs=new FileStream(Application.persistentDataPath+"//Roulette.xml",FileMode.Open,FileAccess.Read,FileShare.Read);
		//用FileStream获取文件，然后将它加载到XmlTextReader中
		XmlTextReader reader=new XmlTextReader(fs);
		// A null resolver keeps the reader from fetching external resources named in the file.
		reader.XmlResolver=null;
		  ScrollView.RoulettesList.Clear();
		XmlDocument doc=new XmlDocument();	
		doc.Load(reader);
		// Closing the reader also closes the FileStream it wraps.
		reader.Close();
		
		//初步查找到根节点.
		XmlNode node=doc.SelectSingleNode("Roulettes");
		
		XmlNodeList rouletteNodes=node.ChildNodes;
		foreach(XmlNode rouletteNode in rouletteNodes)
		{
		
		//解析名为Roulette的节点.
		XmlElement rouletteElement=(XmlElement)rouletteNode;
		Roulette rl=new Roulette(rouletteElement.GetAttribute("name"));
        rl.styleId=int.Parse(rouletteElement.GetAttribute("sid"));
		
		//通过相应的Roulette节点，获得其子集节点
		XmlNodeList itemNodes=rouletteElement.ChildNodes;
		
		foreach(XmlNode itemNode in itemNodes)
		{
			   XmlElement itemElement=(XmlElement)itemNode;
		     rl.namesList.Add(itemElement.GetAttribute("name"));		
			
		}	
		 ScrollView.RoulettesList.Add(rl);
		}
		
	}
	
	
	
	
	
}
