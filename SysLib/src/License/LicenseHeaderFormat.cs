/*
 * Builds and parses a binary license header through a BinaryBufferAccess. GetBuffer writes the
 * common fields in a fixed order, then whatever a subclass appends in OnSerialized. SetBuffer
 * reads the same sequence back into the properties and then calls OnDeserialized. Subclasses
 * change the format by overriding GetProviderCode, the two hooks and GetMasks. The read order must
 * match the write order, or every later field is misread.
 */
using System;
using System.Linq;
using System.Text;
using System.ComponentModel;
using System.Xml.Serialization;

using SysLib.IO.Binary;

namespace SysLib.License
{
	/// <summary>
	/// ExpandableObjectConverter lets a property grid expand an instance into its categorized
	/// properties.
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
    public abstract class LicenseHeaderFormat
    {
		#region Construction and Destruction
		public LicenseHeaderFormat()
		{
		}

		~LicenseHeaderFormat()
		{
		}
		#endregion // Construction and Destruction

		#region Implement IBinaryFormatter
		protected byte[] GetSignature()
		{ 
			return Encoding.UTF8.GetBytes("LCSB"); 
		}

		/// <summary>
		/// SetBuffer reads this many bytes back and compares them with this value.
		/// </summary>
		protected virtual byte[] GetProviderCode() 
		{
			return Encoding.UTF8.GetBytes("FFFFF");
		}

		/// <summary>
		/// GetBuffer calls this after the license type byte so a subclass can append its own data;
		/// the base writes nothing and reports no error.
		/// </summary>
		protected virtual void OnSerialized(BinaryBufferAccess bufAccess, out bool hasError)
		{
			hasError = false;
		}

		/// <summary>
		/// SetBuffer calls this after reading the license type byte; an override must read exactly
		/// what its OnSerialized wrote, in the same order.
		/// </summary>
		protected virtual void OnDeserialized(BinaryBufferAccess bufAccess, out bool hasError)
		{
			hasError = false;
		}
		#endregion // Implement IBinaryFormatter

		#region LicenseHeaderInfo Override
		/// <summary>
		/// Returns the serialized header, or null when the buffer cannot be opened.
		/// </summary>
		public byte[] GetBuffer()
		{
			byte[] retValues = null;
			bool hasError = false;
			BinaryBufferAccess bufAccess = new BinaryBufferAccess();
			if (bufAccess.Open())
			{
				bufAccess.Write(Signature, out hasError);
				bufAccess.Write(GetProviderCode(), out hasError);

				bufAccess.Write(SoftwareCode, out hasError);
				bufAccess.Write(Version, out hasError);
				bufAccess.Write(SubVersion, out hasError);

				bufAccess.Write(CustomerName, out hasError);
				byte licType = (byte)LicenseType;
				bufAccess.Write(licType, out hasError);

				OnSerialized(bufAccess, out hasError);

				bufAccess.Flush();

				retValues = bufAccess.ReadBytes(0L, (int)bufAccess.Length);

				bufAccess.Close();
			}
			bufAccess = null;

			return retValues;
		}

		/// <summary>
		/// Loads the properties from bytes produced by GetBuffer and returns false if any read
		/// failed or the provider code did not match; the properties are still assigned from
		/// whatever was read.
		/// </summary>
		public bool SetBuffer(byte[] values)
		{
			bool hasError = false;
			bool invalid = false;
			BinaryBufferAccess bufAccess = new BinaryBufferAccess();
			if (bufAccess.Open())
			{
				bufAccess.WriteBytes(0L, values);

				// Signature
				bufAccess.ReadBytes(4, out hasError);
				// Errors accumulate with |=, so one failed step marks the whole result invalid
				// while the remaining fields are still read.
				invalid |= hasError;

				// Provider code, as many bytes as GetBuffer wrote for it (TelreTor's is 8).
				byte[] temp = bufAccess.ReadBytes(GetProviderCode().Length, out hasError);
				invalid |= hasError;

				byte[] providerCode = ProviderCode;
				// The expected code comes from the same virtual GetProviderCode, so an override
				// governs both writing and checking; a null or differing read sets invalid.
				if (temp == null || providerCode == null || !providerCode.SequenceEqual(temp))
				{
					invalid = true;
				}

				SoftwareCode = bufAccess.Read<string>(out hasError);
				invalid |= hasError;
				Version = bufAccess.Read<ushort>(out hasError);
				invalid |= hasError;
				SubVersion = bufAccess.Read<ushort>(out hasError);
				invalid |= hasError;

				CustomerName = bufAccess.Read<string>(out hasError);
				invalid |= hasError;

				byte licType = bufAccess.Read<byte>(out hasError);
				invalid |= hasError;
				// The stored byte is compared as a char: 0x2A ('*') gives Corporate, 0x1A gives
				// Personal, and any other value also gives Personal.
				switch ((char)licType)
				{
					case '\u001A':
						LicenseType = LicenseType.Personal;
						break;

					case '*':
						LicenseType = LicenseType.Corporate;
						break;

					default:
						LicenseType = LicenseType.Personal;
						break;
				}

				OnDeserialized(bufAccess, out hasError);
				invalid |= hasError;

				bufAccess.Close();
			}
			bufAccess = null;

			return !invalid;
		}

		/// <summary>
		/// Returns a new array on each call, so a caller may change it without affecting later
		/// calls.
		/// </summary>
		public virtual byte[] GetMasks()
		{ 
			byte[] masks = new byte[] { 0x1, 0x2, 0x3, 0x4, 0x5 };

			return masks;
		}
		#endregion // ILicenseHeaderInfo Override

		#region Private Fields
		private ushort _subVersion = 0;
		#endregion // Private Fields

		#region Properties
		[Category("Common")]
		[Description("Gets Signature.")]
		public byte[] Signature
		{
			get { return GetSignature(); }
		}

		[Category("Common")]
		[Description("Gets Provider Code.")]
		public byte[] ProviderCode
		{
			get { return GetProviderCode(); }
		}

		[Category("Common")]
		[Description("Gets or sets Software Code.")]
		public string SoftwareCode
		{
			get { return _softwareCode; }
			set { _softwareCode = value; }
		}

		[Category("Common")]
		[Description("Gets or sets File Version.")]
		public ushort Version
		{
			get { return _version; }
			set { _version = value; }
		}

		[Category("Common")]
		[Description("Gets or sets File Sub Version.")]
		public ushort SubVersion
		{
			get { return _subVersion; }
			set { _subVersion = value; }
		}

		[Category("Customers")] 
		[Description("Gets or sets customer name.")]
		public string CustomerName
		{
			get { return _customerName; }
			set { _customerName = value; }
		}

		[Category("Customers")]
		[Description("Gets or sets license type.")]
		public LicenseType LicenseType
		{
			get { return _licenseType; }
			set { _licenseType = value; }
		}
		#endregion // Properties

		#region Private Fields
		/// <summary>
		/// GetBuffer writes these defaults for any property that was never set.
		/// </summary>
		private string _softwareCode = "XXXXXXXXXX";
		private ushort _version = 1;
		private string _customerName = "Trial User";
		private LicenseType _licenseType = License.LicenseType.Personal;

		#endregion // Private Fields
	}
}
