/*
 * Converts level data to and from a byte array as one length-prefixed protobuf message.
 * Deserialize reads exactly the framing that Serialize writes. Neither method throws: both log the
 * problem and return false.
 */
using System;
using System.IO;
using UnityEngine;
using ProtoBuf.Meta;
using TordeRel;
using ProtoBuf;

public class LevelDataSerializer: InitializationBehaviour
{
	public static bool Serialize( SerializedLevelData levelData, out byte[] bytes )
	{
		bytes = null;
		if( levelData == null )
		{
			Debug.LogError( "Can not save NULL levelData to memory" );
			return false;
		}
		
		try
		{
			using( MemoryStream stream = new MemoryStream() )
			{
				GundalfProtoBufSerializer serializer = new GundalfProtoBufSerializer();
				// The Fixed32 style writes the message length as a fixed four-byte prefix, and
				// Deserialize must use the same style and field number 0 to find the message
				// boundary.
				serializer.SerializeWithLengthPrefix( stream, levelData, levelData.GetType(), PrefixStyle.Fixed32, 0 );
                stream.Close();

				// convert stream to byte array
                bytes = stream.ToArray();
				
				return true;
			}
		}
		catch( Exception exception )
		{
			Debug.LogError( "Exception during SerializedLevelData: " + exception.Message );
		}
		
		return false;
	}
	
	public static bool Deserialize( byte[] bytes, out SerializedLevelData levelData )
	{
		levelData = null;
		
		try
		{
			// A null array makes the MemoryStream constructor throw ArgumentNullException, which
			// the catch below turns into a logged false.
			using( MemoryStream stream = new MemoryStream( bytes ) )
			{
				if( stream == null )
				{
					Debug.LogError( "Can not create memory stream for levelData" );
					return false;
				}

				GundalfProtoBufSerializer serializer = new GundalfProtoBufSerializer();
				
				// deserialize levelData
				levelData = (SerializedLevelData)serializer.DeserializeWithLengthPrefix( stream, null, typeof( SerializedLevelData ), PrefixStyle.Fixed32, 0 );

                stream.Close();
				
                // A null result counts as failure even though no exception occurred.
                return ( levelData != null );
			}
		}
		catch( Exception exception )
		{
			Debug.LogError( "Exception during Deserialize levelData: " + exception.Message );
		}
		
		return false;
	}
}
