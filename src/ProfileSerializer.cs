/*
 * Saves a profile as two consecutive length-prefixed protobuf messages, a freshly created header
 * followed by the profile, and reads them back in the same order. Before reading the profile,
 * Deserialize checks the stored header version against allowedProfileVersions. Both methods report
 * the outcome as a DeSerializationStatus instead of throwing.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using TordeRel;
using ProtoBuf;

public class ProfileSerializer: InitializationBehaviour
{
	/// <summary>
	/// Serialize only ever returns Exception or Success; StreamNotAvailable and HeaderMismatch come
	/// from Deserialize.
	/// </summary>
	public enum DeSerializationStatus
	{
		Exception = 0,
		StreamNotAvailable = 1,
		HeaderMismatch = 2,
		Success = 3,
	}
	
	/// <summary>
	/// A stored header whose version is not in this array yields HeaderMismatch, and profile stays
	/// null.
	/// </summary>
	public static SerializedProfileHeader.Version[] allowedProfileVersions = new SerializedProfileHeader.Version[] { SerializedProfileHeader.Version.V1, SerializedProfileHeader.Version.V2 };
	
	public static DeSerializationStatus Serialize( SerializedProfile profile, out byte[] bytes )
	{
		bytes = null;
		if( profile == null )
		{
			Debug.LogError( "Can not save NULL profile to memory" );
			return DeSerializationStatus.Exception;
		}
		
		try
		{
			using( MemoryStream stream = new MemoryStream() )
			{
				GundalfProtoBufSerializer serializer = new GundalfProtoBufSerializer();
				SerializedProfileHeader header = new SerializedProfileHeader();
				
				// The header must be written before the profile, because Deserialize reads the
				// first prefixed message as the header and the second as the profile.
				serializer.SerializeWithLengthPrefix( stream, header, header.GetType(), PrefixStyle.Fixed32, 0 );
				serializer.SerializeWithLengthPrefix( stream, profile, profile.GetType(), PrefixStyle.Fixed32, 0 );
				stream.Close();
				
				bytes = stream.ToArray();
				
				return DeSerializationStatus.Success;
			}
		}
		catch( Exception exception )
		{
			Debug.LogError( "Exception during SerializeProfile: " + exception.Message );
			return DeSerializationStatus.Exception;
		}
	}
	
	public static DeSerializationStatus Deserialize( byte[] bytes, out SerializedProfile profile )
	{
		profile = null;
		// Declared outside the try so the finally block can still reach it after an exception.
		MemoryStream stream = null;
		
		try
		{
			using( stream = new MemoryStream( bytes ) )
			{
				if( stream == null )
				{
					Debug.LogError( "Can not create memory stream for profile" );
					return DeSerializationStatus.StreamNotAvailable;
				}
				
				GundalfProtoBufSerializer serializer = new GundalfProtoBufSerializer();
				
				// A null header would make the version check below throw, and that ends in the
				// Exception status.
				SerializedProfileHeader header = (SerializedProfileHeader)serializer.DeserializeWithLengthPrefix( stream, null, typeof( SerializedProfileHeader ), PrefixStyle.Fixed32, 0 );
				
				if( allowedProfileVersions.Contains( header.version ) )
				{
					// The stream position is now just past the header, so this call reads the
					// second message.
					profile = (SerializedProfile)serializer.DeserializeWithLengthPrefix( stream, null, typeof( SerializedProfile ), PrefixStyle.Fixed32, 0 );
					return DeSerializationStatus.Success;
				}
				
				Debug.Log( "Profile Header Version is no longer allowed!" + header.version );
				return DeSerializationStatus.HeaderMismatch;
			}
		}
		catch( Exception exception )
		{
			Debug.LogError( "Exception during Deserialize Profile: " + exception.Message );
			return DeSerializationStatus.Exception;
		}
		finally
		{
			if( stream != null )
			{
				stream.Close();
			}
		}
	}
}
