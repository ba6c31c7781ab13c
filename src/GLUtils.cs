/*
 * Queries OpenGL ES through Android Java bindings to find which texture compression formats the
 * device reports. GetGLString reads a named static int constant from the given Java GLES class and
 * passes it to glGetString, logging both values and reading glGetError when the result is empty.
 * GetExtensions splits the extension string into names. GetSupportedTextureCompressions combines
 * the parsed major version with that list. Every call goes through AndroidJavaClass, so these
 * helpers only work on Android.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

public static class GLUtils
{
	public enum TextureCompressionType
	{
		Generic,
		DXT,
		PVRTC,
		ATC,
		ETC,
		ETC2,
		ASTC
	}

	public static List<string> GetExtensions(string gl = "android.opengl.GLES10")
	{
		string extensions = GetGLString("GL_EXTENSIONS", gl);
		if (string.IsNullOrEmpty(extensions))
		{
			return new List<string>();
		}

		string[] parts = extensions.Split(new string[] { " " }, StringSplitOptions.RemoveEmptyEntries);

		return new List<string>(parts);
	}

	public static string GetGLString(string str, string gl = "android.opengl.GLES10")
	{
		AndroidJavaClass gles = new AndroidJavaClass(gl);
		int glExtensionsIndex = gles.GetStatic<int>(str);
		Debug.Log(string.Format("GetGLString: constant for '{0}': '{1}'", str, glExtensionsIndex));

		string result = gles.CallStatic<string>("glGetString", glExtensionsIndex);
		Debug.Log(string.Format("GetGLString result: '{0}'", result));
		if (string.IsNullOrEmpty(result))
		{
			// The error code is only logged here; the empty or null result is still returned
			// unchanged.
			GetError(gl);
		}

		return result;
	}

	public static int GetError(string gl = "android.opengl.GLES10")
	{
		AndroidJavaClass gles = new AndroidJavaClass(gl);
		int result = gles.CallStatic<int>("glGetError");
		Debug.Log(string.Format("GetGLString error code: '{0}'", result));
		return result;
	}

	public static string GetGLVersion()
	{
		return GetGLString("GL_VERSION");
	}

	public static List<TextureCompressionType> GetSupportedTextureCompressions()
	{
		//All devices supports generic compression. Other compression's data could be converted to this compression on client.
		List<TextureCompressionType> compressions = new List<TextureCompressionType>();
		compressions.Add(TextureCompressionType.Generic);

		string glVersion = GetGLVersion();
		if (string.IsNullOrEmpty(glVersion))
		{
			return compressions;
		}

		Regex regex = new Regex("OpenGL ES (\\d+)\\.(\\d+).*");
		Match match = regex.Match(glVersion);
		// Stays 1 when the version string does not match the pattern. For example, "OpenGL ES 3.2
		// V@..." captures "3" in group 1, giving 3.
		int majorOpenGlVersion = 1;
		if (match.Success)
		{
			majorOpenGlVersion = int.Parse(match.Groups[1].Value);
		}

		List<string> extensions = GetExtensions();

		// Support is detected by exact matches against whole extension names, so each alternative
		// vendor name has to be listed separately.
		if (extensions.Contains("GL_EXT_texture_compression_s3tc") || extensions.Contains("GL_OES_texture_compression_S3TC"))
		{
			compressions.Add(TextureCompressionType.DXT);
		}

		if (extensions.Contains("GL_IMG_texture_compression_pvrtc"))
		{
			compressions.Add(TextureCompressionType.PVRTC);
		}

		if (extensions.Contains("GL_AMD_compressed_ATC_texture") || extensions.Contains("GL_ATI_texture_compression_atitc"))
		{
			compressions.Add(TextureCompressionType.ATC);
		}

		if (extensions.Contains("GL_OES_compressed_ETC1_RGB8_texture"))
		{
			compressions.Add(TextureCompressionType.ETC);
		}

		//All devices (GL 30) support ETC2.
		if ((majorOpenGlVersion == 3) ||
		    extensions.Contains("OES_compressed_ETC2_RGB8_texture") ||
		    extensions.Contains("OES_compressed_ETC2_sRGB8_texture") ||
		    extensions.Contains("OES_compressed_ETC2_punchthroughA_RGBA8_texture") ||
		    extensions.Contains("OES_compressed_ETC2_punchthroughA_sRGB8_alpha_texture") ||
		    extensions.Contains("OES_compressed_ETC2_RGBA8_texture") ||
		    extensions.Contains("OES_compressed_ETC2_sRGB8_alpha8_texture"))
		{
			compressions.Add(TextureCompressionType.ETC2);
		}

		// Either the HDR or the LDR ASTC profile is enough to count as ASTC support.
		if (extensions.Contains("GL_KHR_texture_compression_astc_hdr") || extensions.Contains("GL_KHR_texture_compression_astc_ldr"))
		{ 
			compressions.Add(TextureCompressionType.ASTC);
		}

		return compressions;
	}
}
