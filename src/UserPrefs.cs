/*
 * Wraps Unity PlayerPrefs so that every key and every string value is stored after a per-character
 * shift by a salt string read from PlayerPrefs. Numbers are stored as Base64 of their text form.
 * Each typed getter re-derives the stored key, returns the given default when the key is absent,
 * and otherwise decodes the value. Reads only match writes while the stored salt stays the same,
 * since each mapping is recomputed from it on every call.
 */
using UnityEngine;
using System.Text;

public class UserPrefs {

	public static  void SetInt(string key, int value){
		PlayerPrefs.SetString(EncryptString(key), EncryptNumeric(value));
	}
	
	public static void SetFloat(string key, float value){
		PlayerPrefs.SetString(EncryptString(key), EncryptNumeric(value));
	}
	
	public static void SetString(string key, string value){
		PlayerPrefs.SetString(EncryptString(key), EncryptString(value));		
	}

	/// <summary>
	/// Overloads without a default return 0, 0f or string.Empty for a missing key.
	/// </summary>
	public static int GetInt(string key){
		if(PlayerPrefs.HasKey(EncryptString(key))){
			return DecryptInt(PlayerPrefs.GetString(EncryptString(key)));
		}
		return 0;
	}

	public static int GetInt(string key, int defaultValue){
		if(PlayerPrefs.HasKey(EncryptString(key))){
			return DecryptInt(PlayerPrefs.GetString(EncryptString(key)));
		}
		return defaultValue;
	}

	public static float GetFloat(string key){
		if(PlayerPrefs.HasKey(EncryptString(key))){
			return DecryptFloat(PlayerPrefs.GetString(EncryptString(key)));
		}
		return 0f;
	}

	public static float GetFloat(string key, float defaultValue){
		if(PlayerPrefs.HasKey(EncryptString(key))){
			return DecryptFloat(PlayerPrefs.GetString(EncryptString(key)));
		}
		return defaultValue;
	}

	public static string GetString(string key){
		if(PlayerPrefs.HasKey(EncryptString(key))){
			return DecryptString(PlayerPrefs.GetString(EncryptString(key)));
		}
		return string.Empty;
	}

	public static string GetString(string key, string defaultValue){
		if(PlayerPrefs.HasKey(EncryptString(key))){
			return DecryptString(PlayerPrefs.GetString(EncryptString(key)));
		}
		return defaultValue;
	}

	/// <summary>
	/// Deletes only when the derived key exists.
	/// </summary>
	public static void DeleteKey(string key){
		if(PlayerPrefs.HasKey(EncryptString(key))){
			PlayerPrefs.DeleteKey(EncryptString(key));
		}
	}

	public static bool Exist(string key){
		return PlayerPrefs.HasKey(EncryptString(key));
	}

	/// <summary>
	/// Adds each key character's code to the matching salt character, cycling through the salt, and
	/// keeps the sum modulo 1000. With a salt character of 120, 'a' (97) maps to character 217.
	/// </summary>
	private static string EncryptString(string key){
		string salt = PlayerPrefs.GetString("solnozo");
		string result = string.Empty;
		int saltIndex = 0;
		for(int i = 0; i < key.Length; i++){
			result += System.Convert.ToChar((System.Convert.ToInt32(key[i]) + System.Convert.ToInt32(salt[saltIndex])) % 1000);
			saltIndex++;
			if(saltIndex == salt.Length){saltIndex = 0;}
		}
		return result;
	}

	/// <summary>
	/// Reverses EncryptString by subtracting the same cycling salt characters. A difference of zero
	/// or below is lifted by 1000 to undo the modulo: stored 50 with salt 980 gives -930, then 70,
	/// and 70 + 980 = 1050 wraps to 50.
	/// </summary>
	private static string DecryptString(string encryptedKey){
		string salt = PlayerPrefs.GetString("solnozo");
		string result = string.Empty;
		int code = 0;
		int saltIndex = 0;
		for( int i = 0; i < encryptedKey.Length; i++){
			code = System.Convert.ToInt32(encryptedKey[i]) - System.Convert.ToInt32(salt[saltIndex]);
			if(code <= 0){
				code += 1000;
			}else{
				code %= 1000;
			}
			result += System.Convert.ToChar(code);
			saltIndex++;
			if(saltIndex == salt.Length){saltIndex = 0;}
		}
		return result;
	}

	private static string EncryptNumeric(int value){
		// Stores Base64 of the decimal text, so the value round-trips through int.Parse in
		// DecryptInt.
		byte[] bytes = Encoding.UTF8.GetBytes(value.ToString());			
		string encoded = System.Convert.ToBase64String(bytes);
		return encoded;
	}

	private static string EncryptNumeric(float value){
		byte[] bytes = Encoding.UTF8.GetBytes(value.ToString());
		string encoded = System.Convert.ToBase64String(bytes);
		return encoded;	
	}

	private static int DecryptInt(string value){
		if(value != string.Empty){
			byte[] bytes = System.Convert.FromBase64String(value);
			string text = Encoding.UTF8.GetString(bytes);
			return int.Parse(text);
		}
		// An empty stored string reads as 0 instead of reaching Base64 decoding.
		return 0;
	}

	private static float DecryptFloat(string value){
		if(value != string.Empty){
			byte[] bytes = System.Convert.FromBase64String(value);
			string text = Encoding.UTF8.GetString(bytes);
			return float.Parse(text);
		}
		return 0f;
	}	
}
