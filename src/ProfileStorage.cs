/*
 * Reads, writes and checks for the profile file at a fixed path under
 * Application.persistentDataPath. It uses cloud storage when that service was found and direct
 * file IO otherwise. The static methods share the cloudStorage field, which AwakeEx fills after
 * waiting for the service and its sync.
 */
using System.Collections;
using System.IO;
using TordeRel;
using TordeRel.CloudStorage;
using UnityEngine;
using WrappedSystemIO = TordeRel.WrappedSystemIO;

public class ProfileStorage : InitializationBehaviour
{
    public const string serializedProfileFilename = "Profile.dat";

    /// <summary>
    /// Static so the static methods can reach it; it stays null when TryGetService finds no
    /// CloudStorage, and the methods then use local files.
    /// </summary>
    static CloudStorage cloudStorage;

    protected override IEnumerable AwakeEx() {
        yield return InitializationBehaviour.WaitAll( base.AwakeEx(), TryGetService(out cloudStorage), WaitForServiceSync<CloudStorage>() );
    }

    static string GetSerializedProfilePath() {
        // The same full local path string is also what gets passed to cloud storage.
        return Application.persistentDataPath + "/" + serializedProfileFilename;
    }

    // Should only be queried after Profile.Instance had a chance to call Awake (during which this service is initialized)

    public static bool DoesProfileExist() {
        var path = GetSerializedProfilePath();

        if( cloudStorage == null )
            return WrappedSystemIO.File.Exists( path );
        else
            return cloudStorage.FileExists( path );
    }

    public static byte[] Read() {
        Debug.Log("Reading Profile");

        var path = GetSerializedProfilePath();

        if( cloudStorage == null )
            return WrappedSystemIO.File.ReadAllBytes( path );
        else
            return cloudStorage.ReadAllBytes( path );
    }

    public static void Write( byte[] bytes ) {
        Debug.Log("Writing Profile");

        var path = GetSerializedProfilePath();
        
        if( cloudStorage == null )
            WrappedSystemIO.File.WriteAllBytes( path, bytes );
        else
            cloudStorage.WriteAllBytes( path, bytes );
    }
}
