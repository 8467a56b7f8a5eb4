/*
 * Holds device identifiers as strings that start empty, with os preset to "Android" in the
 * constructor. Each setter ignores null or empty input, so a value can be replaced but never
 * cleared, and assigning an empty string leaves the previous value in place.
 */
using UnityEngine;

using System.Security.Cryptography;

public sealed class DeviceData {
	
	string _uid = string.Empty;
   	string _os = string.Empty;
   	string _u3d_id = string.Empty;
   	string _mac = string.Empty;
   	string _device_id = string.Empty;
   	string _serial = string.Empty;
   	string _android_id = string.Empty;
   	string _imsi = string.Empty;
	string _aid = string.Empty;

    public DeviceData()
    {	
		_os = "Android";
	}
	
	public string uid {
    	get { return _uid;}
    	// Same guard as every property below: setting uid to "" after "42" keeps "42".
    	set{ if(!string.IsNullOrEmpty(value)){_uid = value;} }
    }

    public string os {
    	get { return _os;}
    	set{ if(!string.IsNullOrEmpty(value)){_os = value;} }
    }

    public string u3d_id {
    	get { return _u3d_id;}
    	set{ if(!string.IsNullOrEmpty(value)){_u3d_id = value;} }
    }

    public string mac {
    	get { return _mac;}
    	set{ if(!string.IsNullOrEmpty(value)){_mac = value;} }
    }

    public string device_id {
    	get { return _device_id;}
    	set{ if(!string.IsNullOrEmpty(value)){_device_id = value;} }
    }

    public string serial {
    	get { return _serial;}
    	set{ if(!string.IsNullOrEmpty(value)){_serial = value;} }
    }

    public string android_id {
    	get { return _android_id;}
    	set{ if(!string.IsNullOrEmpty(value)){_android_id = value;} }
    }

    public string imsi {
    	get { return _imsi;}
    	set{ if(!string.IsNullOrEmpty(value)){_imsi = value;} }
    }

    public string aid
    {
        get { return _aid; }
        set { if (!string.IsNullOrEmpty(value)) { _aid = value; } }
    }
}
