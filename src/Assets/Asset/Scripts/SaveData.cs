/*
 * Persists the player's name and best score as one UTF-8 text file under Unity's persistent data
 * path. saveFile writes SelfPlayManager.name and maxScore as "name=score", and loadFile reads it
 * back and splits at the last '=' to restore both fields.
 */
using UnityEngine;
using System.IO;
using System.Text;

public class SaveData : MonoBehaviour {
	
	public const string FILE_SAVEDATA	= "appsave.v1";
	public const string FILE_LEVELDATA	= "level.v1";
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
 	}
	
	//返回完整文件夹
	public static string SaveFilesPath{
		get {
			return Application.persistentDataPath;
		}
	}
	
	/// <summary>
	/// 获取文件完整路径
	/// </summary>
	public static string SaveDataPath(string file){
 		// The leading slash is added here because pathCombine only concatenates, giving root +
 		// "/appsave.v1".
 		return	pathCombine(SaveFilesPath, string.Format("/{0}", file));
	}
	
	/// <summary>
	/// 将两个路径连接
	/// </summary>
	public static string pathCombine(string mainPath, string path)
	{
 		return mainPath + path;
	}
	
	/// <summary>
	/// 加载文件
	/// </summary>
	/// <returns></returns>
	public static bool loadFile()
	{
 		string tmpFilename	= SaveDataPath(FILE_SAVEDATA);
		
		if(!File.Exists(tmpFilename)) {
 			return false;
		}
		
		byte[] tmpFile	= File.ReadAllBytes(tmpFilename);
		if(tmpFile == null) {
 			return false;
		}
		
		string str = Encoding.UTF8.GetString(tmpFile, 0, tmpFile.Length);
		
		// Splitting at the last '=' keeps any '=' inside the name: "a=b=42" gives name "a=b" and
		// score 42.
		string key = str.Substring(0, str.LastIndexOf('='));
		string value = str.Substring(str.LastIndexOf('=') + 1);
		SelfPlayManager.maxScore = int.Parse(value);
		SelfPlayManager.name = key;
		
		return true;
	}
	
	/// <summary>
	/// 保存文件
	/// </summary>
	public static bool saveFile()
	{
		string tmpFilename = SaveDataPath(FILE_SAVEDATA);
		
		StringBuilder tmpBuilder = new StringBuilder(1024 * 16);
		tmpBuilder.AppendFormat("{0}={1}", SelfPlayManager.name,SelfPlayManager.maxScore);
		
		try {
			// The old file is deleted first because OpenWrite does not truncate, so a shorter
			// record would otherwise leave old trailing bytes.
			if(File.Exists(tmpFilename)) {
				File.Delete(tmpFilename);
			}
 			byte[] tmpSaveBytes	= System.Text.Encoding.UTF8.GetBytes(tmpBuilder.ToString());
			using(FileStream tmpfs	= File.OpenWrite(tmpFilename)) {
 				tmpfs.Write(tmpSaveBytes, 0, tmpSaveBytes.Length);
				tmpfs.Flush();
				tmpfs.Close();
 			}
		} catch(IOException ex) {
 			Debug.LogError(ex.ToString());
		}
		return true;
	}
}
