/*
 * Collects static helpers for a Unity game built on NGUI and Spine. They cover label and sprite
 * sizing, camera viewport clipping, random values, angle math, collider setup, hashing, Base64 and
 * XOR text transforms, and render depth. Most methods work only on their arguments. Rand, Rand(a,
 * b) and RandFloat draw from Well512, and Shuffle, getRandString(int, int) and MakeDummy build on
 * Rand. ParseData, GetParseData and ResetParseData share the static m_response_data map, so a
 * parse must run before any lookup, and each parse replaces the previous one.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using System.Text;
using System.IO;
using System.Security.Cryptography;
using System.Text.RegularExpressions;
using UnityEngine.UI;
using Spine.Unity;

public class Util
{
	/// <summary>
	/// Sentinel meaning "no value". CreateEntityReq uses it as the default id, so an id equal to -1
	/// can never be sent.
	/// </summary>
	public const int INVALID_INT = -1;
	private static System.Random m_rand;

	/// <summary>
	/// Key for the character-wise XOR in GetPlainToEnc64 and GetEnc64ToPlain. Changing it makes
	/// previously encoded strings decode to different text.
	/// </summary>
	public static readonly string userNameKey = "USERNAME_KEY_PLACEHOLDER";

	/// <summary>
	/// 라벨에 clampText를 추가하고,
	/// 타입 원하는 길이에 따른 텍스트 set
	/// </summary>
	/// <param name="label">Label.</param>
	/// <param name="text">Text.</param>
	/// <param name="clampText">Clamp text.</param>
	public static void ClampContentForNGUILabel( UILabel label, string text, string clampText = "..." )
	{
		Vector2 vClampTextSize = Vector2.zero;
		string strNewText = string.Empty;

		bool bClampText = ( clampText != string.Empty );
		if( bClampText )
		{
			vClampTextSize = NGUIText.CalculatePrintedSize( clampText );
		}
	
		// WrapText reads NGUIText's shared static rect, so the label's size must be stored there
		// before wrapping.
		NGUIText.rectWidth = label.width;
		NGUIText.rectHeight = label.height;

		// WrapText returns false when the text does not fit. The text is then wrapped again into a
		// width reduced by the clamp text's printed width, and the clamp text is appended to the
		// cut result. If clampText is empty, vClampTextSize stays zero and the second wrap uses
		// the full width.
		if( NGUIText.WrapText( text, out strNewText, true ) == false )
		{
			NGUIText.rectWidth = label.width - (int)vClampTextSize.x;

			NGUIText.WrapText( text, out strNewText, true );
			label.text = strNewText + clampText;
		}
		else
		{
			label.text = text;
		}
	}

	/// <summary>
	/// Restricts the camera's rendering to the given viewport rect.
	/// </summary>
	/// <param name="cam">Cam.</param>
	/// <param name="r">Viewport rect.</param>
	public static void SetScissorRect(Camera cam, Rect r) 
	{
		// Clips the rect to the 0–1 viewport range. For example, x = -0.2 with width 0.5 becomes x
		// = 0 with width 0.3, and the width is then capped at 1 - x.
		if (r.x < 0) 
		{
			r.width += r.x;
			r.x = 0;
		}
		if (r.y < 0) 
		{
			r.height += r.y;
			r.y = 0;
		}
		r.width = Mathf.Min(1-r.x, r.width);
		r.height = Mathf.Min(1-r.y, r.height);

		// Takes the projection the camera would have at full screen. It must be read before
		// cam.rect is narrowed, because resetting the projection depends on the current rect.
		cam.rect = new Rect(0, 0, 1, 1);
		cam.ResetProjectionMatrix();
		Matrix4x4 p1 = cam.projectionMatrix;

		cam.rect = r;
		Matrix4x4 m1 = Matrix4x4.TRS (new Vector3 (r.x, r.y, 0), Quaternion.identity, new Vector3 (r.width, r.height, 1));
		Matrix4x4 m2 = Matrix4x4.TRS (new Vector3 (1/r.width - 1, 1/r.height - 1, 0), Quaternion.identity, new Vector3 (1 /r.width, 1/r.height, 1));
		Matrix4x4 m3 = Matrix4x4.TRS ((new Vector3 (-r.x*2 / r.width, -r.y*2 / r.height, 0)), Quaternion.identity, Vector3.one);
		// m2 and m3 remap full-screen clip space into the narrowed viewport, so the viewport shows
		// its part of the full view instead of squeezing the whole view into it. For r = (0.5, 0,
		// 0.5, 1), full-screen x = 0 maps to 0*2 + 1 - 2 = -1, the viewport's left edge, which
		// sits at the screen's middle.
		cam.projectionMatrix = m3 * m2 * p1;
	}

	/// <summary>
	/// Builds a request map in which "name" is always present and "id", "query" and "fields" appear
	/// only when supplied.
	/// </summary>
	public static Dictionary<string, object> CreateEntityReq( string name, int id = INVALID_INT, object[] fieldNames = null, Dictionary<string, object> query = null )
	{
		var param = new Dictionary<string, object>();
		param.Add( "name", name );
		if( id != INVALID_INT )
		{
			param.Add( "id", id );
		}

		if( query != null )
		{
			param.Add( "query", query );
		}

		if( fieldNames != null )
		{
			param.Add( "fields", fieldNames );
		}

		return param;
	}

	/// <summary>
	/// Holds the key/value pairs from the latest ParseData call. It is shared by every caller of
	/// ParseData, GetParseData and ResetParseData.
	/// </summary>
	private static Dictionary<string, string> m_response_data = new Dictionary<string, string>();

	public static string Base64Encode(string src, System.Text.Encoding enc)
	{
		var bytes = enc.GetBytes( src );
		string base64 = Convert.ToBase64String( bytes );
		return base64;
	}

	public static string Base64Decode( string src, System.Text.Encoding enc )
	{
		byte[] bytes = null;

		// Input that fails the regex or starts with '{' raises a plain Exception rather than a
		// FormatException.
		if ( IsValidBase64String ( src ) )
		{
			bytes = Convert.FromBase64String( src );
			return enc.GetString( bytes );
		}

		throw new Exception ( "Not valid base64 string" );
	}
	
	/// <summary>
	/// Copies length elements starting at start. Array.Copy throws if start + length runs past the
	/// end of source.
	/// </summary>
	public static byte[] ArraySlice( byte[] source, int length, int start = 0 )
    {
		var dest = new byte[length];
		Array.Copy( source, start, dest, 0, length );
		return dest;
    }
    public static int[] ArraySlice( int[] source, int length, int start = 0 )
    {
		var dest = new int[length];
		Array.Copy( source, start, dest, 0, length );
		return dest;
    }
	public static int[] ArrayConcat( int[] source1, int[] source2 )
	{
        // The result holds all of source1 followed by all of source2. Neither input is modified.
        int[] dest = new int[source1.Length + source2.Length];
        source1.CopyTo( dest, 0);
        source2.CopyTo( dest, source1.Length );
        return dest;
    }
	public static T[] ArrayConcat<T>( T[] source1, T[] source2 )
	{
        T[] dest = new T[source1.Length + source2.Length];
        source1.CopyTo( dest, 0);
        source2.CopyTo( dest, source1.Length );
        return dest;
    }
	
	public static int[] ArrayCreate(int count, int fill = 0)
	{
		int[] array = new int[count];
		for (int i = 0; i < array.Length; ++i)
			array[i] = fill;
		return array;
	}
	
    /// <summary>
    /// Searches direct children only, not deeper descendants. It returns the first child whose name
    /// matches, or null when none does.
    /// </summary>
    public static Transform FindChild(Transform parentTransform, string childName)
    {
        Transform result = null;
        foreach (Transform tr in parentTransform)
        {
            if (tr.name == childName)
            {
                result = tr;
                break;
            }
        }
        return result;
    }
	
	public static string getRandString( int min, int max = -1 )
	{
		// When max is -1 or smaller than min, the length is exactly min. Otherwise the length
		// comes from Rand(min, max). Each character is a decimal digit from Rand(0, 9).
		int length = ( max != -1 && min <= max ) ? Rand( min, max ) : min;
		StringBuilder sb = new StringBuilder();
		for( int i = 0; i < length; i++ )
		{
			sb.Append( Rand( 0, 9 ) );
		}
		string value = sb.ToString();

		return value;
		
	}
	
	public static string getRandString( string[] source, int min, int max = -1 )
	{
		if( source == null )
		{
			source = new string[] { "a", "b", "c", "d", "e", "f", "g", "h", 
				"i", "j", "k", "l", "m", "n", "o", "p", "q", "r", "s", "t", 
				"u", "v", "w", "x", "y", "z" };
		}
		
		string value = string.Empty;
		
		max = ( max != -1 && min <= max )  ? max : min;
		
		System.Random rand = new System.Random();
		for( int i= min; i<max; i++ )
		{
			int nPosition = rand.Next( 0, source.Length );
			value += source[nPosition];
		}
		
		return value;
		
	}
	

	/// <summary>
	/// Returns the plain unsigned 0–180 angle between the full 3D vectors; no component is zeroed.
	/// </summary>
	public static  float CalcYZAngle( Vector3 vec1, Vector3 vec2 )
	{
		float angle = Vector3.Angle( vec1, vec2 );

		return angle;

	}
	
	public static float CalcAngle( Vector3 vec1, Vector3 vec2, int nCalType )
	{
		
		//CalType.eXY는 넘어오는 값이 이미 Z를 0.0f로 설정해 준것이므로 호출식에서 체크 하지 않는다. 혹시 몰라 로직은 넣어둠.
		switch( nCalType )
		{
		// Types 1, 2 and 3 drop Y, X and Z before measuring. Any other value leaves both vectors
		// unchanged. With type 2, both vectors lie in the YZ plane, so their cross product points
		// along X. Its dot product with Vector3.up is then 0, and ContAngle's result stays within
		// 0–180.
		case 1://CalType.eXZ:
			{
				vec1.y = 0.0f;
				vec2.y = 0.0f;
				break;
			}
		case 2://CalType.eYZ:
			{
				vec1.x = 0.0f;
				vec2.x = 0.0f;
				break;
			}
		case 3://CalType.eXY:
			{
				vec1.z = 0.0f;
				vec2.z = 0.0f;
				break;
			}
		}

		float angle = ContAngle ( vec1, vec2 );
		
		return angle;
	}
	
	public static float ContAngle( Vector3 fwd, Vector3 targetDir )
	{
		// Vector3.Angle is unsigned. A negative turn around Vector3.up is mapped onto 180–360, so
		// the result covers 0 to below 360. For fwd (0,0,1) and target (1,0,0) the result is 90.
		// For target (-1,0,0) the cross product is (0,-1,0), AngleDir returns -1, and the result
		// is 270.
		float angle = Vector3.Angle( fwd, targetDir );
		
		if( AngleDir( fwd, targetDir, Vector3.up ) == -1 )
		{
			angle = 360.0f - angle;
			
			if( angle >= 360.0f )
				angle = 0.0f;
		}
		
		return angle;
	}
	
	public static int AngleDir( Vector3 fwd, Vector3 targetDir, Vector3 up )
	{
		// The sign of the cross product's component along up tells which side of fwd targetDir
		// lies on. Parallel vectors give 0.
		Vector3 perp = Vector3.Cross( fwd, targetDir );
		float dir = Vector3.Dot( perp, up );

		if( dir > 0.0 )
		{
			return 1;
		}
		else if( dir < 0.0 )
		{
			return -1;
		}
		else
		{
			return 0;		
		}
	}
	
	public static Vector3 GetVector3xy( Vector3 vec, float z = 0 )
	{
		// Vector3 is a struct, so only the local copy is changed and returned.
		vec.z = z;
		return vec;
	}

	public static  float Rand()
	{
		// Scales an integer draw from Well512 by 10,000,000 into a fraction. RandFloat uses that
		// fraction to interpolate between its bounds.
		float value = (float)Well512.Next(1, 10000000)/10000000.0f;
		return value;
	}

	public static int Rand( int a, int b )
	{
		// The upper bound is passed to Well512 as b + 1. Shuffle and MakeDummy call this with the
		// highest index or value they want.
		int value = (int)Well512.Next(a, b+1);
		return value;
	}

	public static float RandFloat( float a, float b )
	{
		float value = a + ( (b-a) * Rand() );
		return value;
	}


	public static Transform InstantiateInParent( Transform parent, GameObject prefab )
	{
		// The copy is created at the parent's position and rotation. Assigning transform.parent
		// keeps that world pose.
		GameObject go = ( GameObject ) GameObject.Instantiate( prefab, parent.position, parent.rotation );	
		go.transform.parent = parent;

		return go.transform;

	}

	public static Transform InstantiateWithMeshCollider( Transform parent, GameObject prefab, bool isTrigger, int layer, string tag = null )
	{
		Transform tr = InstantiateInParent( parent, prefab );
		// Chains instantiation with collider setup. The same pattern is used by the Box and Sphere
		// variants below.
		tr = SetMeshCollider( tr, isTrigger, layer, tag );

		return tr;
	}

	public static Transform InstantiateWithBoxCollider( Transform parent, GameObject prefab, bool isTrigger, int layer, string tag = null )
	{
		Transform tr = InstantiateInParent( parent, prefab );
		tr = SetBoxCollider( tr, isTrigger, layer, tag );
		
		return tr;
	}

	public static Transform InstantiateWithSphereCollider( Transform parent, GameObject prefab, bool isTrigger, int layer, string tag = null )
	{
		Transform tr = InstantiateInParent( parent, prefab ); 
		tr = SetSphereCollider( tr, isTrigger, layer, tag ); 
		
		return tr;
	}

	public static Transform RemoveMesh( Transform transform )
	{
		Transform tr = RemoveMesh( transform.gameObject ).transform;

		return tr;
	}

	public static GameObject RemoveMesh( GameObject gameObject )
	{
		MeshRenderer mr = gameObject.GetComponent<MeshRenderer>();

		if( mr != null )
		{
			// Destroy is deferred by Unity to the end of the frame, so the renderer still exists
			// for the rest of this frame.
			UnityEngine.Object.Destroy( mr );
		}

		return gameObject;
	}

	public static Transform SetMeshCollider( Transform transform, bool isTrigger, int layer, string tag = null )
	{
		Transform tr = SetMeshCollider( transform.gameObject, isTrigger, layer, tag ).transform;

		return tr;
	}
	
	public static GameObject SetMeshCollider( GameObject gameObject, bool isTrigger, int layer, string tag = null )
	{
		// Sets the layer and the optional tag, then reuses an existing collider of this type or
		// adds one. Calling it twice never stacks two colliders of the same kind.
		gameObject.layer = layer;

        if ( tag != null )
            gameObject.tag = tag;
		
		MeshCollider mc = gameObject.GetComponent<MeshCollider>();
		if( mc == null )
		{
			mc = gameObject.AddComponent<MeshCollider>();
		}
		
		mc.isTrigger = isTrigger;
		
		return gameObject;
	}

	public static Transform SetBoxCollider( Transform transform, bool isTrigger, int layer, string tag = null )
	{
		Transform tr = SetBoxCollider( transform.gameObject, isTrigger, layer, tag ).transform;
		
		return tr;
	}

	public static GameObject SetBoxCollider( GameObject gameObject, bool isTrigger, int layer, string tag = null )
	{
		gameObject.layer = layer;
		
		if( tag != null )
			gameObject.tag = tag;
		
		BoxCollider bc = gameObject.GetComponent<BoxCollider>();
		
		if( bc == null )
		{
			bc = gameObject.AddComponent<BoxCollider>();
		}
		
		bc.isTrigger = isTrigger;
		
		return gameObject;
	}

	public static Transform SetSphereCollider( Transform transform, bool isTrigger, int layer, string tag = null )
	{
		Transform tr = SetSphereCollider( transform.gameObject, isTrigger, layer, tag ).transform;
		
		return tr;
	}
	
	public static GameObject SetSphereCollider( GameObject gameObject, bool isTrigger, int layer, string tag = null )
	{
		gameObject.layer = layer;
		
		if( tag != null )
			gameObject.tag = tag;
		
		SphereCollider sc = gameObject.GetComponent<SphereCollider>();
		
		if( sc == null )
		{
			sc = gameObject.AddComponent<SphereCollider>();
		}	
		
		sc.isTrigger = isTrigger;
		
		return gameObject;
	}


	public static void DestroyAllChilds( GameObject gameObject )
	{
		DestroyAllChilds( gameObject.transform );
	}

	public static void DestroyAllChilds( Transform transform )
	{
		// Because Destroy is deferred, children stay in the hierarchy while this loop walks them,
		// so iteration is not disturbed.
		foreach ( Transform tr in transform )
		{
			UnityEngine.Object.Destroy( tr.gameObject );
		}
	}

	public static string GetDeviceKey()
	{
		// Uses local clock ticks as the key. Two calls within the same tick return the same
		// string.
		var date = DateTime.Now;
		var ticks = date.Ticks;
		var key = ticks.ToString();
		return key;
	}

	public static void Show( Transform t, bool isChilds = false )
	{
		// With isChilds set, each direct child is reset, but t itself and deeper descendants are
		// not.
		if( isChilds )
		{
			foreach( Transform tr in t )
			{
				Show( tr, false );
			}
		}
		else
		{
			t.localPosition = Vector3.zero;
			t.localScale = Vector3.one;
		}
	}

	public static string PolyCounter( GameObject obj )
	{
		int polyCount = 0;
		int vertCount = 0;
		// Counts triangles as index count / 3 from MeshFilter and SkinnedMeshRenderer shared
		// meshes on this object and its children.
		foreach( var item in obj.GetComponentsInChildren( typeof( MeshFilter ) ) )
		{
			var mesh = (MeshFilter)item;
			polyCount += mesh.sharedMesh.triangles.Length / 3;
			vertCount += mesh.sharedMesh.vertexCount;
		}
		var skinnedMeshes = obj.GetComponentsInChildren( typeof( SkinnedMeshRenderer ) );
		if( skinnedMeshes != null )
		{
			foreach( var item in skinnedMeshes )
			{
				var mesh = (SkinnedMeshRenderer)item;
				polyCount += mesh.sharedMesh.triangles.Length / 3;
				vertCount += mesh.sharedMesh.vertexCount;
			}
		}
		return obj.name + " triangles = " + polyCount.ToString() + ", vertices = " + vertCount.ToString();
	}

	public static void Active( GameObject obj )
	{
		obj.SetActive( true );
	}

	public static void Deactive( GameObject obj )
	{
		obj.SetActive( false );
	}

	public static T[] Shuffle<T>( T[] array )
	{
		int i;

		// First pass is a Fisher–Yates shuffle: each slot from the end is swapped with a random
		// slot at or before it. A second pass makes Length * 3 extra random swaps. The array is
		// shuffled in place and the same instance is returned.
		for( i = array.Length; i > 1; )
		{
			int r = Util.Rand( 0, (i - 1) );
			T v = array[r];
			array[r] = array[ (i - 1) ];
			array[ (i - 1) ] = v;
			--i;
		}

		for( i = 0; i < array.Length * 3; ++i )
		{
			int r0 = Util.Rand( 0, array.Length - 1 );
			int r1 = Util.Rand( 0, array.Length - 1 );
			
			T v = array[r0];
			array[r0] = array[r1];
			array[r1] = v;
		}

		return array;
	}

	public static void RefreshShader(GameObject go)
	{
		// Includes inactive renderers. Setting the shader on a shared material changes it for
		// every renderer that uses that material.
		Renderer[] componetnsUsingShader = go.GetComponentsInChildren<Renderer>(true);
		
		for (int i = 0; i < componetnsUsingShader.Length; i++)
		{
			Material[] mats = componetnsUsingShader[i].sharedMaterials;
			for(int j = 0; j < mats.Length; j++)
			{
				if(mats[j] != null && mats[j].shader != null)
				{
					string shaderName = mats[j].shader.name;
					// Looks the shader up again by its name and reassigns it. Materials whose
					// shader cannot be found keep the old one and are logged.
					Shader newShader = Shader.Find(shaderName);
					if (newShader != null)
					{
						componetnsUsingShader[i].sharedMaterials[j].shader = newShader;
					}
					else 
					{
						Debug.Log("shader not found!!! - " + shaderName);
					}
				}
			}
		}
	}



	public static void SendMail( string address, string subject, string body )
	{
	}
	
	public static string CutLongText( string longText, int byteLength = 10 )
	{
		string cutText = string.Empty;
		string resultText = string.Empty;
		
		int byteTotalCnt = 0;
		for( int i=0; i<longText.Length; ++i )
		{
			string character = longText.Substring(i,1);
			
			cutText += character;
			// Each character counts as at most 2: ASCII adds 1, multi-byte characters add 2. When
			// the running total exceeds byteLength, the last character is dropped and "..." is
			// appended. With byteLength 10, "abcdefghijk" reaches 11 at 'k' and returns
			// "abcdefghij...". Empty input returns an empty string.
			byteTotalCnt += Mathf.Min( System.Text.Encoding.UTF8.GetByteCount(character), 2 );
			
			if( byteTotalCnt > byteLength )
			{
				resultText = cutText.Substring(0, cutText.Length-1);
				resultText = string.Format("{0}{1}", resultText, "...");
				break;
			}
			else
			{
				resultText = cutText;
			}
		}
		
		return resultText;
		
	}
	
	public static int TextByteLength ( string text )
	{
		// Returns the true UTF-8 byte count, unlike the capped per-character weights used by
		// CutLongText.
		int byteLen = System.Text.Encoding.UTF8.GetByteCount(text);
		
		return byteLen;

	}


	public static string GetEnc64ToPlain(string a)
	{
		string userNameKey = Util.userNameKey;
		// Reverses GetPlainToEnc64. It Base64-decodes as UTF-8, then XORs each character with the
		// key character at index i modulo the key length. Invalid Base64 throws from Base64Decode.
		a = Util.Base64Decode(a, Encoding.UTF8);
		char[] cha = a.ToCharArray();
		char[] chc = userNameKey.ToCharArray();
		int lenA = cha.Length;
		int lenC = chc.Length;
		char[] chB = new char[lenA];
		
		for (int i = 0 ; i < lenA ; i ++)
		{
			chB[i] = (char)(cha[i] ^ chc[ i % lenC]);
		}
		string b = new string(chB);
		return b;
	}
	public static string GetPlainToEnc64(string a)
	{
		// Null input yields an empty string. Otherwise each character is XORed with the cycling
		// key characters, and the result is Base64-encoded from UTF-8.
		if(a == null)
			return string.Empty;
		string userNameKey = Util.userNameKey;
		char[] cha = a.ToCharArray();
		char[] chc = userNameKey.ToCharArray();
		int lenA = cha.Length;
		int lenC = chc.Length;
		char[] chB = new char[lenA];
		for (int i = 0 ; i < lenA ; i ++)
		{
			chB[i] = (char)(cha[i] ^ chc[ i % lenC]);
		}
		string pPlain = new string(chB);
		return Util.Base64Encode(pPlain, Encoding.UTF8);
	}




	public static  string SubStringB(string str , int nStart , int nLen)
	{
		try
		{
			if( str != null && str != string.Empty )
			{
				// Works in bytes of the default encoding and treats any byte of 128 or more as the
				// first of a two-byte character.
				Encoding sr = Encoding.Default;
				{
					// 바이트로 변환
					byte[] bytes = sr.GetBytes ( str );
					int bytesByteLen = bytes.Length;
					
					// Clamps nStart to the range 0 to the byte length, and nLen to the bytes that
					// remain after nStart.
					if( nStart < 0)
					{
						nStart = 0;
					}
					else if( nStart > bytesByteLen)
					{
						nStart = bytesByteLen;
					}
					
					if( nLen <0)
					{
						nLen = 0;
					}
					else if( nLen > bytesByteLen - nStart)
					{
						nLen = bytesByteLen - nStart;
					}
				
					if ( nStart < bytesByteLen )
					{
						int i,idx,endByte;
						char ch;
						i = 0;
						endByte = 0;
						
						// substring 시작 위치가 1이상일때
						if( nStart >= 1)
						{
							// Walks to nStart, stepping two bytes over each high byte. If the walk
							// overshoots, the start fell inside a two-byte character, so one byte
							// is taken from the length.
							do{
								ch = (char) bytes[i];
								if( ch >= 128)
								{
									i++;
								}
								i++;
							} while( i < nStart);
							
							// substring 시작 위치가 2byte문자일 경우 /0을 출력
							if(i > nStart)
								nLen--;
						}
						// Counts nLen bytes the same way. If the last step overshoots, endByte
						// backs off by 2 so a split character is left out. For "abcdef" with
						// nStart 2 and nLen 3, i ends at 2, idx at 3, and the result is "cde".
						for( idx=0; idx < nLen; idx++)
						{
							ch = (char) bytes[i + idx];
							if( ch >= 128)
							{
								idx++;
							}

						}
						
						if( idx > nLen )
							endByte = idx - 2; //2byte문자의 끝 바이트가 넘어갈경우
						else
							endByte = idx;
						
						if( endByte >= 1)
						{
							return sr.GetString( bytes, i, endByte);
						}
					}
				}
			}
		}
		catch( Exception e )
		{
			// Any exception, such as an index running past the byte array, ends in the
			// empty-string return below.
			e.ToString();
			
		}		
		return string.Empty;
	}
	

	/// <summary>
	/// Bytes to MD5.
	/// </summary>
	/// <param name="bytes">Bytes.</param>
	public static string MD5(byte[] bytes)
    {
        StringBuilder sb = new StringBuilder();
        byte[] hash = new MD5CryptoServiceProvider().ComputeHash( bytes );
        
        for ( int i = 0; i < hash.Length; i++)
        {
            // Produces 32 uppercase hex characters. MD5File returns lowercase, so compare hashes
            // from the two without regard to case.
            sb.Append(hash[i].ToString("X2"));
        }
        
        return sb.ToString();
    }
    /// <summary>
    /// Strings to MD5.
    /// </summary>
    /// <returns>The md5.</returns>
    /// <param name="str">String.</param>
    public static string MD5(string str)
    {
        // ASCII turns characters above 127 into '?', so non-ASCII text should go through the
        // overload that takes an encoding.
        byte[] bytes = System.Text.Encoding.ASCII.GetBytes( str );

        return MD5( bytes );
    }
    /// <summary>
    /// Converts the string to MD5 with specific encoding.
    /// </summary>
    /// <returns>The md5.</returns>
    /// <param name="str">String.</param>
    /// <param name="encoding">Encoding.</param>
    public static string MD5(string str, System.Text.Encoding encoding)
    {
        byte[] bytes = encoding.GetBytes( str );
        return MD5( bytes );
    }
    /// <summary>
    /// 파일의 MD5 해시 구하기
    /// </summary>
    /// <param name="path"></param>
    public static string MD5File(string path)
    {
        using ( var md5 = System.Security.Cryptography.MD5.Create () )
        {
            using ( var stream = new BufferedStream (File.OpenRead ( path ), 1200000) )
            {
                // Reads through a 1,200,000-byte buffer. BitConverter's dashes are stripped and
                // the text is lowercased.
                return BitConverter.ToString( md5.ComputeHash( stream ) ).Replace ( "-", string.Empty ).ToLower();

            }
        }
    }
    public static string MD5File2(string path) {
		StringBuilder sb = new StringBuilder();
		using (System.Security.Cryptography.MD5 md5Hash = System.Security.Cryptography.MD5.Create()) {
			using (var stream = File.OpenRead(path)) {
				// Hashes the stream with a new provider and returns uppercase hex, matching
				// MD5(byte[]).
				byte[] hash = new MD5CryptoServiceProvider().ComputeHash( stream );
		        for ( int i = 0; i < hash.Length; i++)
		        {
		            sb.Append(hash[i].ToString("X2"));
		        }
			}
		}
		return sb.ToString ();
	}

    public static T Parse<T> ( string input ) where T : struct 
	{
		// Accepts only enum types and non-empty input. Names are matched case-insensitively, and
		// Enum.Parse throws for names it does not know.
		if( !typeof(T).IsEnum ) 
		{
			throw new ArgumentException("Generic Type 'T' must be an Enum");
		}
		if( string.IsNullOrEmpty(input) ) 
		{
			throw new ArgumentException("Input is undefined");
		}

		var result   = (T)Enum.Parse(typeof(T), input, true);
		return result;
	}

	/// <summary>
	/// 모바일 운영체제에 따라 Encoding이 필요한경우..! 
	/// </summary>
	/// <param name="_param"></param>
	/// <returns></returns>

	public static string GetUTF8Encoding( string _param )
	{
		if( _param == null)
		{
			return null;
		}
		// Round-trips the string through UTF-8 bytes. A well-formed string comes back equal, while
		// lone surrogate characters become U+FFFD.
		Encoding utf = Encoding.GetEncoding ("utf-8");
		byte[] utfBytes = utf.GetBytes(_param);
		string s =utf.GetString( utfBytes );
		return s;
			
	}

	public static string GetUTF16Encoding ( string _param )
	{
		if( _param == null)
		{
			return null;
		}
		Encoding utf = Encoding.GetEncoding ("utf-16");
		byte[] utfBytes = utf.GetBytes(_param);
		string s =utf.GetString( utfBytes );
		return s;
	}
	
	public static void ParseData( string param )
	{
		// Clearing first means only the latest response is kept.
		m_response_data.Clear();
		string[] kvMap = param.Split('&');
		
		foreach( string kv in kvMap)
		{
			// Splits at the first '=' only, so values may contain '='. "id=7&tok=a=b&flag" gives
			// id "7", tok "a=b" and flag "". A repeated key keeps its last value, and no URL
			// decoding is done.
			string[] kvArr = kv.Split( new char[] { '=' }, 2 );
			m_response_data[ kvArr[0] ] = kvArr.Length > 1 ? kvArr[1] : string.Empty;
		}
	}
	
	
	
	/// <summary>
	/// Gets the parse data. parameter key 값을  받아서 return 값을  반환하는  메소드.
	/// ParseData의 key 랑 pair해서 호출해줌.
	/// </summary>
	/// <returns>The parse data key</returns>
	/// <param name="key">Key.</param>
	public static string GetParseData(string key )
	{
		// Returns null for a key absent from the last parse, which callers can tell apart from an
		// empty value.
		if( !m_response_data.ContainsKey(key))
		{
			return null;
		}
		return m_response_data[ key ];
	}
	
	public static void ResetParseData()
	{
		m_response_data.Clear();
	}
	
	public static byte[] MakeDummy(int size)
	{
		byte[] value = new byte[size];
		for (int i = 0 ; i < size ; ++i)
		{
			// Fills each byte from Rand(0, 255).
			value[i] = (byte)Util.Rand(0, 255);
		}
		return value;
	}
	
    public static void CreateDirectory( string path )
    {
        if (Directory.Exists(path))
        {
        }
        else
        {
            // Splits on both separators and creates each prefix in turn, rejoined with '/'. For
            // "/a/b" the first part is empty and skipped, then "/a" and "/a/b" are created.
            string []dirs = path.Split( new char[] { '/', '\\' } );

            string dirString = string.Empty;
            for (int i = 0; i < dirs.Length; ++i)
            {
                dirString += dirs[i];

                if ( dirString != string.Empty && Directory.Exists (dirString) == false )
                    Directory.CreateDirectory( dirString );

                dirString += "/";
            }
        }
    }

    /// <summary>
    /// 서버에서 온 String이 vaild한 Base64 String인지 판단.
    /// </summary>
    /// <returns><c>true</c> if is valid base64 string the specified text; otherwise, <c>false</c>.</returns>
    /// <param name="text">Text.</param>
    public static bool IsValidBase64String( string text )
    {
        if ( string.IsNullOrEmpty( text ) )
        {
            return false;
        }

        // Json detect
        if ( text[0] == '{' )
        {
            return false;
        }

		// END with AA==, CCC=, [a-z][A-Z][0-9]+/
		// rfc2045

        MatchCollection matches = Regex.Matches ( text.Trim () , @"^(?:[A-Za-z0-9+/]{4})*(?:[A-Za-z0-9+/]{2}==|[A-Za-z0-9+/]{3}=|[A-Za-z0-9+/]{4})$" );
        return matches.Count > 0;
    }

    /// <summary>
    /// 이미지 갈아 끼우는 함수...
    /// </summary>
    public static Material LoadTexture(string matPath, string texPath)
    {
		Material mat = Resources.Load<Material>( matPath );
        Texture2D tex = Resources.Load<Texture2D>( texPath );
		// The loaded material asset itself is changed, so every user of that material sees the new
		// texture. A missing material is logged and returned as null.
		Util.LoadTexture(ref mat, tex);
        return mat;
    }

    public static void LoadTexture(ref Material mat, Texture2D tex)
    {
        if(mat)
        {
            mat.mainTexture = tex;
        }
        else
        {
            Debug.LogError("Material Not Found");
        }
    }

    public static void UnloadTexture(string matPath, string texPath)
    {
        Material mat = Resources.Load<Material>( matPath );
        Texture2D tex = Resources.Load<Texture2D>( texPath );

        Util.UnloadTexture(mat, tex);
    }

    public static void UnloadTexture(Material mat2, Texture tex2)
    {
        // Clears the material's texture before unloading both assets. Nothing happens when the
        // material is null.
        if (mat2 != null)
        {
            mat2.mainTexture = null;
            Resources.UnloadAsset(tex2);
            Resources.UnloadAsset(mat2);
        }
    }

	public static void LoadAnimationClip( Animation targetAnimation )
    {
        foreach ( AnimationState state in targetAnimation )
        {
            AnimationClip animClip = targetAnimation.GetClip(state.name); 
        }
    }

	T CopyComponent<T>(T original, GameObject destination) where T : Component 
	{
	    System.Type type = original.GetType();
	    var dst = destination.AddComponent(type) as T;
	    // Copies only public fields through reflection, not properties. Because this is an
	    // instance method, it needs a Util instance to be called.
	    var fields = type.GetFields();
	    foreach (var field in fields) 
	    {
	        field.SetValue(dst, field.GetValue(original));
	    }
	    return dst as T;
	}

	public static float GetAngle(Vector3 vStart, Vector3 vEnd)
	{
		Vector3 v = vEnd - vStart;
		// Gives the direction from vStart to vEnd in the XY plane in degrees, counter-clockwise
		// from +X, in the range -180 to 180. From (0,0) to (0,1) the result is 90.
		return Mathf.Atan2(v.y, v.x) * Mathf.Rad2Deg;
	}

	public static Vector2 GetDistanceWithAngle(float angle, float distance)
	{
		Vector2 vResult = new Vector2();
		// Mathf.Cos and Mathf.Sin take radians, so a degree value such as GetAngle's result must
		// be converted first.
		vResult.Set(distance * Mathf.Cos(angle), distance * Mathf.Sin(angle));
		return vResult;
	}

	private static float getAngle(float x1, float y1, float x2, float y2){
		var dx = x2-x1;
		var dy = y2-y1;
		// The arguments to Atan2 are swapped, so the angle is measured from +Y toward +X. dx = 1
		// with dy = 0 gives 90.
		var rad = Mathf.Atan2(dx,dy);
		var degree = rad * Mathf.Rad2Deg;
		return degree;
	}

	public static Color hexToColor(string hex)
	{
		hex = hex.Replace ("#", string.Empty);
		// Reads RRGGBB after removing '#', and alpha defaults to 255. "#FF8000" gives (255, 128,
		// 0, 255). Input shorter than six hex digits throws.
		byte a=255, r = byte.Parse(hex.Substring(0,2), System.Globalization.NumberStyles.HexNumber), g = byte.Parse(hex.Substring(2,2), System.Globalization.NumberStyles.HexNumber), b = byte.Parse(hex.Substring(4,2), System.Globalization.NumberStyles.HexNumber);
		// An eight-digit string supplies its last pair as alpha.
		if (hex.Length == 8) {
			a = byte.Parse (hex.Substring (6, 2), System.Globalization.NumberStyles.HexNumber);
		}
		return new Color32 (r, g, b, a);
	}

	public static void SetSpineDepth(SkeletonAnimation spine, int depth){

		if (spine) {
			MeshRenderer sm = spine.GetComponent<MeshRenderer> ();
			if (sm) {
				sm.sortingOrder = depth;
			}
		}
	}

	public static void SetPanelDepth(UIPanel panel, int depth){

		if (panel) {
			panel.depth = depth;
			// Sets both the NGUI depth and the renderer sorting order, so the panel orders the
			// same way among panels and among other renderers.
			panel.sortingOrder = depth;
		}
	}	


	public static void SetParticleDepth(ParticleSystem particle, int depth){
		
		if (particle) {
			ParticleSystemRenderer ps = particle.GetComponent<ParticleSystemRenderer> ();
			if (ps) {
				ps.sortingOrder = depth;
			}
		}
	}

	/// <summary>
	/// try create GameObject
	/// </summary>
	public static T CreateObject<T>(Transform parent, GameObject item, List<T> list = null) where T : class {
		if( parent && item ) {
			GameObject go = UnityEngine.Object.Instantiate( item ) as GameObject;
			if( go != null ) {
				// Assigning the parent keeps world scale, so localScale is reset to one afterward.
				// The component lookup may return null, and that null is still added to the list.
				go.transform.parent = parent;
				go.transform.localScale = Vector3.one;
				
				T t = go.GetComponent<T>();
				if (list != null) {
					list.Add (t);
				}
				return t;
			}
		}
		return null;
	}

	public static int Random(float[] rates) {
		// Picks an index by cumulative weight. With rates {0.2, 0.5, 0.3} and a draw of 0.6, index
		// 0 fails (0.6 < 0.2 is false) and index 1 succeeds (0.6 < 0.7). If the rates sum to less
		// than the draw, the last index is returned; an empty array returns 0.
		float rand = UnityEngine.Random.Range(0.0f, 1.0f);
		float neck = 0f;
		for (int i = 0; i < rates.Length; i++) {
			if (rand < rates[i] + neck) {
				return i;
			}
			neck += rates[i];
		}
		return Mathf.Max(0, rates.Length - 1);
	}


	/// <summary>
	/// uisprite에 사이즈가 다 틀려서, 동적로딩할때 사이즈 맞춰주는 루틴
	/// </summary>
	public static void SetUISpriteFileName( UISprite sp , string s , bool autoSize = true )
	{
		if( !sp )
			return;

		sp.spriteName = s;
		if( autoSize )
		{
			UISpriteData smallData = sp.GetAtlasSprite();
			if (smallData != null)
			{
				// Sizes the widget to the atlas sprite's size plus its padding on both sides. If
				// the sprite is not found in the atlas, the size is left unchanged.
				sp.width = smallData.width + smallData.paddingLeft + smallData.paddingRight;
				sp.height = smallData.height + smallData.paddingBottom + smallData.paddingTop;
			}
		}
	}


	public static void SetUITexture( UITexture uiTexture , string path , string s  )
	{
		if( uiTexture )
		{
			// Loads the texture from "UITexture/" + path + "/" + s and sizes the widget to the
			// texture's pixel size.
			Texture2D tex = ResourcesManager.LoadAsset<Texture2D>( AssetManager.AssetBundleType.Texture ,"UITexture/" + path + "/"+ s );
			if( tex )
			{
				uiTexture.mainTexture = tex;
				uiTexture.width = uiTexture.mainTexture.width;
				uiTexture.height = uiTexture.mainTexture.height;
			}
		}
		
	}

	/// <summary>
	/// 아이폰x가 출시되면서 단말기 화면크기가아이폰4~ㅋ스틺뺸 배치를 이용하고 있었으므로, 그 코드들 변형하게됨.
	/// 1366 * 768을 기준으로 하던리소스가 1366*750이 되었고,
	/// 화면 크기에 따른 width 조절을 위한 요소로 사용됨.
	/// </summary>
	/// <returns>The screen size.</returns> 
	public static float GetScreenSize() {
		float alpha = 0f;
		if (Application.platform == RuntimePlatform.IPhonePlayer) {
			float ratio = NGUITools.screenSize.x / NGUITools.screenSize.y;
			// On iPhone, a screen whose width is less than half its height takes 45 off the UI
			// root's manual height, so 800 becomes 755. All other cases return the manual height
			// unchanged.
			if (ratio < 0.5f) {
				alpha = -45;
			}
		}
		
		float size = UI_Singleton<UIManager>.Instance.uiRoot.manualHeight + alpha;
		return size;
	}
	
	/// <summary>
	/// 선을  BezierCurve가 되도록 치환함.
	/// </summary>
	/// <returns>The curve.</returns>
	/// <param name="t">T.</param>
	/// <param name="p0">P0.</param>
	/// <param name="p1">P1.</param>
	public static Vector3 BezierCurve(float t, Vector3 p0, Vector3 p1)
	{
		// Linear interpolation between the two points. t is not clamped, so values outside 0–1
		// extrapolate beyond them.
		return (1-t)*p0 + t*p1;
	}
	
	public static Vector3 BezierCurve(float t, Vector3 p0, Vector3 p1, Vector3 p2)
	{
		Vector3 firstLine = BezierCurve(t, p0, p1);
		Vector3 secondLine = BezierCurve(t, p1, p2);
		// Quadratic curve formed by interpolating between two linear interpolations. For t = 0.5
		// with points (0,0,0), (2,2,0) and (4,0,0), the inner points are (1,1,0) and (3,1,0), and
		// the result is (2,1,0).
		return BezierCurve(t, firstLine, secondLine);
	} 
}
