/*
 * Reads and writes text files named by path + "//" + name through one shared instance created on
 * first use. CreateFile overwrites a file with two header lines, CreateOrWriteFile and WriteFile
 * add one line each, and LoadFile returns only the first line.
 */
using UnityEngine;
using System.IO;

public class FileHandle
{
	private static FileHandle m_FileHandle;
	
	public static FileHandle Getinstance()
	{
		if (m_FileHandle == null)
			m_FileHandle = new FileHandle();

		return m_FileHandle;
	}
	
	/**创建或追加写入*/
	public void CreateOrWriteFile(string path, string name, string info)
	{
		StreamWriter sw;
		// A missing file is created with CreateText and an existing one is opened with AppendText,
		// so repeated calls keep the earlier lines.
		FileInfo t = new FileInfo(path + "//" + name);
		if (!t.Exists)
		{
			sw = t.CreateText();
		}
		else
		{
			sw = t.AppendText();
		}
		sw.WriteLine(info);
		sw.Close();
		sw.Dispose();
	}
	/**创建文件并写入表头*/
	public void CreateFile(string path, string name, string head1, string head2)
	{
		FileStream fs1 = new FileStream(path + "//" + name, FileMode.Create);
		StreamWriter sw1 = new StreamWriter(fs1);
		sw1.WriteLine(head1);
		sw1.WriteLine(head2);
		sw1.Flush();
		sw1.Close();
		fs1.Close();
	}

	public void WriteFile(string path, string name, string[] info)
	{
		StreamWriter sw;
		FileInfo t = new FileInfo(path + "//" + name);
		sw = t.AppendText();
		string ls = string.Empty;
		// Joins the items with "#" and no trailing separator, e.g. {"a","b","c"} becomes "a#b#c";
		// an empty array writes an empty line.
		for (int i = 0; i < info.Length; i++)
		{
			if (i < info.Length -1)
				ls = ls + info[i] + "#";
			else
				ls += info[i];
		}
		sw.WriteLine(ls);
		sw.Flush();
		sw.Close();
		sw.Dispose();
	}

	/**删除文件*/
	private void DeleteFile(string path, string name)
	{
		File.Delete(path + "//" + name);
	}
	/**读取文件*/
	private string LoadFile(string path, string name)
	{
		FileInfo t = new FileInfo(path + "//" + name);
		// A missing file returns the text "error". An empty file returns null, because the loop
		// stops after its first read.
		if (!t.Exists)
		{
			return "error";
		}

		StreamReader sr = null;
		sr = File.OpenText(path + "//" + name);
		string line;
		while ((line = sr.ReadLine()) != null)
		{
			break;
		}
		//关闭流
		sr.Close();
		sr.Dispose();
		return line;
	}
}
