/*
 * Builds a JSON object holding fixed app, os, version and uuid fields plus any caller-added
 * properties, then sends it as a UTF-8 POST body with a JSON content type. All addValue calls must
 * come before MakeRequest, which closes the object.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;
using LitJson;

public class HDPostParameter {

	private StringBuilder m_sb;
	
	private JsonWriter m_json;
	
	/// <summary>
	/// Holds the finished JSON text; it is set only by MakeRequest.
	/// </summary>
	public String PostData;
	
	public HDPostParameter() {
		m_sb = new StringBuilder();
		m_json = new JsonWriter( m_sb );
		m_json.WriteObjectStart();
		addValue("app", "stealer_vip");
		addValue("os", "and");
		addValue ("AppVersion", Application.version);
		addValue("uuid", DataManager.instance.UniqueID);
	}
	
	public void addValue(String key, String value) {
		m_json.WritePropertyName(key);
		m_json.Write(value);
	}
	
	public void addValue(String key, int value) {
		m_json.WritePropertyName(key);
		m_json.Write(value);
	}
	
	private String finish() {
		// Writes the closing brace, so no property can be added after this.
		m_json.WriteObjectEnd();
		return m_sb.ToString();
	}
	
	public WWW MakeRequest(String URL) {
  		PostData = finish();
  		Dictionary<string, string> headers = new Dictionary<string, string>();
      	headers.Add("Content-Type", "application/json");
      	UTF8Encoding encoding = new UTF8Encoding();
      	byte[] data = encoding.GetBytes(PostData);
		var www = new WWW (URL, data, headers);
		return www;
	}
	
}
