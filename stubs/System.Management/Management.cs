// Stand-in for Windows' WMI on machines that have none: it answers queries of the form
// "SELECT Prop1,Prop2 FROM ClassName" from the text file that WMI_REPOSITORY names.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;

namespace System.Management
{
	/// <summary>
	/// Runs one query against the repository file.
	/// </summary>
	public class ManagementObjectSearcher
	{
		string query ;
		
		public ManagementObjectSearcher(string queryString)
		{
			query = queryString ;
		}
		
		/// <summary>
		/// Reads the repository afresh and returns the instances of the queried class in file order.
		/// </summary>
		public List<ManagementObject> Get()
		{
			Match match = Regex.Match(query, @"^\s*SELECT\s+(\w+(?:\s*,\s*\w+)*)\s+FROM\s+(\w+)\s*$", RegexOptions.IgnoreCase);
			if (!match.Success) {
				throw new ManagementException("Invalid query: " + query);
			}
			string path = Environment.GetEnvironmentVariable("WMI_REPOSITORY");
			if (string.IsNullOrEmpty(path)) {
				throw new ManagementException("WMI_REPOSITORY is not set");
			}
			string[] lines;
			try {
				lines = File.ReadAllLines(path);
			} catch (Exception err) {
				throw new ManagementException("Cannot read WMI_REPOSITORY " + path + ": " + err.Message);
			}
			HashSet<string> selected = new HashSet<string>(Regex.Split(match.Groups[1].Value, @"\s*,\s*"), StringComparer.OrdinalIgnoreCase);
			List<ManagementObject> found = new List<ManagementObject>();
			ManagementObject current = null;
			foreach (string line in lines) {
				string header = line.Trim();
				int equals = line.IndexOf('=');
				string name = equals > 0 ? line.Substring(0, equals) : null;
				if (header.StartsWith("[") && header.EndsWith("]")) {
					current = null;
					if (string.Equals(header.Substring(1, header.Length - 2), match.Groups[2].Value, StringComparison.OrdinalIgnoreCase)) {
						current = new ManagementObject();
						found.Add(current);
					}
				} else if (current != null && name != null && selected.Contains(name)) {
					current.properties[name] = line.Substring(equals + 1);
				}
			}
			return found;
		}
	}
	
	/// <summary>
	/// One instance of a class, holding the properties that the query selected.
	/// </summary>
	public class ManagementObject
	{
		internal Dictionary<string, string> properties = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
		
		public object this[string propertyName]
		{
			get
			{
				string value ;
				properties.TryGetValue(propertyName, out value);
				return value;
			}
		}
	}
	
	/// <summary>
	/// A query that cannot be answered.
	/// </summary>
	public class ManagementException : Exception
	{
		public ManagementException(string message) : base(message)
		{
		}
	}
}
