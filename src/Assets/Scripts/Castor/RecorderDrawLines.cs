/*
 * Records finished player-drawn lines and stores them as per-level XML help data.
 * RecorderDrawLines listens for DrawLineManager's stop-draw event and appends each point list to
 * its LinesContainer. SaveLines serializes that container under Assets/Resources/Help, and
 * ReadLines refills it from the matching Resources asset. LinesContainer.Convert rereads existing
 * help assets as code page 1252 text and writes UTF-8 copies into a New subfolder.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml.Serialization;
using UnityEngine;

[XmlRoot("DrawCollection")]
public class LineRecord {
	public List<Vector3> line;
}

[XmlRoot("MonsterCollection")]
public class LinesContainer {
	[XmlArray("Lines"), XmlArrayItem("Points")]
	public List<LineRecord> lines = new List<LineRecord>();

    string helpPath = "Help/";

	/// <summary>
	/// Resources.Load returns null for a missing asset, so txt.text throws for a level with no help
	/// file. The decoded lines replace this container's list before it is written, so the output
	/// holds the same lines re-encoded as UTF-8. FileMode.Create overwrites an existing copy.
	/// </summary>
	public void Convert (int levelNumber) {

        string path = string.Empty;
		string tag = path + "Help/help" + levelNumber.ToString();

		TextAsset txt = Resources.Load (tag) as TextAsset;
		Encoding enc = Encoding.GetEncoding(1252);
		byte[] data = enc.GetBytes(txt.text);
		
		XmlSerializer serializer = new XmlSerializer( typeof( LinesContainer ) );
		MemoryStream stream = new MemoryStream( data );

		LinesContainer aLines = serializer.Deserialize( stream ) as LinesContainer;
		lines = aLines.lines;
		stream.Close();
		
		tag = "Assets/Resources/Help/New/help" + levelNumber.ToString() + ".txt";
		serializer = new XmlSerializer (typeof(LinesContainer));
		
		FileStream file = new FileStream(tag, FileMode.Create);
		StreamWriter sw = new StreamWriter (file, Encoding.UTF8);

		serializer.Serialize (sw, this);

		sw.Close();
	}

	public void Convert () {
		// Covers levels 3 to 60 and 1001 to 1034; the first level without an asset throws and
		// stops the remaining conversions.
		for (int i = 3; i < 61; i ++) {
			Convert(i);
		}
		
		for (int i = 1001; i < 1035; i ++) {
			Convert(i);
		}
	}

	public void Save (int level) {
		string path = "Assets/Resources/Help/help" + level.ToString();
		XmlSerializer serializer = new XmlSerializer(typeof(LinesContainer));

		FileStream file = new FileStream(path, FileMode.Create);

		StreamWriter sw = new StreamWriter (file, Encoding.UTF8);

		serializer.Serialize(sw, this);
		file.Close();
	}
	
	public void Read (int level) {
        string path = string.Empty;
        string tag = path + helpPath + "help" + level.ToString();

		TextAsset txt = Resources.Load (tag) as TextAsset;
        Encoding enc = Encoding.UTF8;
        byte[] data = enc.GetBytes(txt.text);
		
		XmlSerializer serializer = new XmlSerializer( typeof( LinesContainer ) );
		MemoryStream stream = new MemoryStream( data );

		LinesContainer aLines = serializer.Deserialize( stream ) as LinesContainer;
		lines = aLines.lines;
		stream.Close();
	}
}

public class RecorderDrawLines : Singleton<RecorderDrawLines> {
	public LinesContainer container;
	public void Reset() {
		container = new LinesContainer ();
	}
	
	/// <summary>
	/// The event argument must be a List&lt;Vector3&gt; or the cast throws; the list is stored by
	/// reference, not copied.
	/// </summary>
	void OnNewLine(object arg) {
		List<Vector3> line = (List<Vector3>)arg;
		LineRecord lr = new LineRecord ();
		lr.line = line;
		container.lines.Add (lr);
	}

	void Start() {
		container = new LinesContainer ();
		EventManager.Subscribe(DrawLineManager.eOnstopDraw, OnNewLine);
	}
	
	void OnDestroy() {
		EventManager.Unsubscribe(DrawLineManager.eOnstopDraw, OnNewLine);
	}
	
	public void SaveLines (int level) {
		if (container == null) Reset();
		container.Save( level );
	}
	
	public void ReadLines (int level) {
		Reset ();
		container.Read (level);
	}
}
