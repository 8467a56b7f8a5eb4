/*
 * Holds one bulletin's id, type, texture URL, start and end time strings, title and content as
 * plain get/set properties, and makes bulletins sortable. CompareTo compares the other item's id
 * with this one's, so sorting a list of them puts higher ggID values first.
 */
using UnityEngine;
using System;

public class BullentinData : IComparable
{
    /// <summary>
    /// An id of -1 means none has been set, and the string fields start empty rather than null.
    /// </summary>
    private int _ggID = -1;
    private string _type = string.Empty;
    private string _textureUrl = string.Empty;
    private string _startTime = string.Empty;
    private string _endTime = string.Empty;
    private string _title = string.Empty;
    private string _content = string.Empty;
	
	public int ggID {
		get {
			return this._ggID;
		}
		set {
			this._ggID = value;
		}
	}
	 
	
	public string Type {
		get {
			return this._type;
		}
		set {
			this._type = value;
		}
	}
	 
	
	public string textureUrl {
		get {
			return this._textureUrl;
		}
		set {
			this._textureUrl = value;
		}
	}
	 
	
	public string startTime {
		get {
			return this._startTime;
		}
		set {
			this._startTime = value;
		}
	}
	 
	
	public string endTime {
		get {
			return this._endTime;
		}
		set {
			this._endTime = value;
		}
	}
	
	
	public string title {
		get {
			return this._title;
		}
		set {
			this._title = value;
		}
	}
	 
	
	public string content {
		get {
			return this._content;
		}
		set {
			this._content = value;
		}
	}

 
	public int CompareTo (object right)
	{			
		// Any other argument type, including null, throws ArgumentException.
		if (!(right	is BullentinData)) {
			throw new System.ArgumentException ("参数必须为BullentinData类型");
		}
		
		// Example: this.ggID is 3 and right.ggID is 5, so 5.CompareTo(3) returns 1 and this item
		// sorts after right.
		return ((BullentinData)right).ggID.CompareTo(this.ggID);
    }
}
