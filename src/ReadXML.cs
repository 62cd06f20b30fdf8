/*
 * Loads XML_Exhibits.XML from streaming assets once, when the static instance is built through the
 * private constructor, and parses points from it on request. Both parsers read attributes by
 * position, so each element's first four attributes must be floor number, x, y and z, in that
 * order.
 */
using UnityEngine;
using System.Xml;
using System.Globalization;

public class ReadXML  {
	XmlDocument doc ;


	XmlElement root;

	PointInfo[] pointInfos ;
	/// <summary>
	/// This object is shared by every ParseXmlText call, so each call overwrites and returns the
	/// same instance.
	/// </summary>
	PointInfo textInfo = new PointInfo();
	private ReadXML(){
		doc = new XmlDocument ();
		// With no resolver, the document loads no external resources such as DTDs.
		doc.XmlResolver = null;
		doc.Load(Application.streamingAssetsPath+"/XML_Exhibits.XML");
		
		//获得文档根节点
		root = doc.DocumentElement ;
	}

	//解析XML中安全出口点
	public PointInfo ParseXmlText(){

		// Only the first child of /Info is read.
		XmlNode secuNode = root.SelectSingleNode("/Info");
		XmlNodeList secuItemList = secuNode.ChildNodes;

		// Numbers are read with a dot as the decimal point, whatever the device's locale.
		textInfo.floorNum =  int.Parse((secuItemList [0].Attributes [0]).InnerText);

		textInfo.x =  float.Parse((secuItemList [0].Attributes [1]).InnerText, CultureInfo.InvariantCulture);

		textInfo.y =  float.Parse((secuItemList [0].Attributes [2]).InnerText, CultureInfo.InvariantCulture);

		textInfo.z =  float.Parse((secuItemList [0].Attributes [3]).InnerText, CultureInfo.InvariantCulture);

		return textInfo;
	}


	//解析XML展品
	public PointInfo[] ExhibitsPoint(){
		
		XmlNode exhibitsNode = root.SelectSingleNode("/Info/Exhibits");
		XmlNodeList exhibitList = exhibitsNode.ChildNodes;

		// A fresh array is built on each call. With no children under Exhibits, the array is
		// empty.
		pointInfos = new PointInfo[exhibitList.Count];
		for ( int i = 0; i < exhibitList.Count; i ++ ) {
			pointInfos [i] = new PointInfo ();

			pointInfos [i].floorNum =  int.Parse((exhibitList [i].Attributes [0]).InnerText);

			pointInfos [i].x = float.Parse((exhibitList [i].Attributes [1]).InnerText, CultureInfo.InvariantCulture);

			pointInfos [i].y = float.Parse((exhibitList [i].Attributes [2]).InnerText, CultureInfo.InvariantCulture);

			pointInfos [i].z = float.Parse((exhibitList [i].Attributes [3]).InnerText, CultureInfo.InvariantCulture);

		}
		return pointInfos;
	}
	public static ReadXML instance = new ReadXML ();

}
