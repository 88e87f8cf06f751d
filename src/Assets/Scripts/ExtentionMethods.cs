/*
 * Expands the escape pairs \n, \r, \t and \\ into the characters they stand for and copies every
 * other character through.
 */
using UnityEngine;

public static class ExtentionMethods {

	public static string UnescapeCharacters(this string value){
		string result = string.Empty;
		for(int i=0;i<value.Length;i++){
			if(value[i] == '\\' && i + 1 < value.Length){
				switch(value[i + 1]){
					case 'n':
						result += '\n';
						i++;
						break;
					case 'r':
						result += '\r';
						i++;
						break;
					case 't':
						result += '\t';
						i++;
						break;
					case '\\':
						result += '\\';
						i++;
						break;
					// An unknown pair is logged and kept: only the backslash is added here, and
					// the next character is copied on the next pass.
					default:
						Debug.LogError("Unexpected escape sequence: " + value[i] + value[i + 1]);
						result += '\\';
						break;
				}
			}else{
				result += value[i];
			}
		}
		return result;
	}
}
