/*
 * Keeps integers for PlayerPrefs in forms that are checked when read. ProtectedIntArray stores a
 * list as Base64 of four little-endian bytes per element. ProtectedParameter keeps its value as
 * bytes alongside a copy masked with a random per-instance byte, so changes to the masked bits are
 * detected and ignored. Saved parameters carry their own random mask and masked copy, and loading
 * rejects data whose copy no longer matches. ProtectedTools holds the shared byte and Base64
 * helpers.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace ProtectedSystem
{
    internal static class ProtectedTools
    {
        /// <summary>
        /// Writes value little-endian into the four bytes at start, throwing when fewer than four
        /// remain: 258 becomes 02 01 00 00.
        /// </summary>
        public static void Split(int value, ref byte[] array, int start = 0)
        {
            if (array.Length - start < sizeof(int))
                throw new UnityException("SplitError length[" + array.Length + "] start[" + start + "]");

            array[start + 0] = (byte)(value);
            array[start + 1] = (byte)(value >> 8);
            array[start + 2] = (byte)(value >> 16);
            array[start + 3] = (byte)(value >> 24);
        }

        public static int ToInt(ref byte[] array, int start = 0)
        {
            if (array.Length - start < sizeof(int))
                throw new UnityException("ConvertError length[" + array.Length + "] start[" + start + "]");

            // The top byte shifted by 24 sets the sign bit, so FF FF FF FF reads back as -1.
            return (array[start + 0] + (array[start + 1] << 8) + (array[start + 2] << 16) +
                   (array[start + 3] << 24));
        }


        public static string EncryptString(byte[] value)
        {
            return Convert.ToBase64String(value);
        }

        /// <summary>
        /// Convert.FromBase64String throws FormatException for text that is not valid Base64.
        /// </summary>
        public static byte[] DencryptString(string value)
        {
            return Convert.FromBase64String(value);
        }
    }

    public class ProtectedIntArray : List<int>, IProtectedPrefs
    {
        public ProtectedIntArray(int count, int value = 0)
        {
            for (int i = 0; i < count; i++)
            {
                Add(value);
            }
        }

        public string GetEncryptionValue()
        {
            byte[] bytes = new byte[Count * sizeof(int)];
            for (int i = 0; i < Count; i++)
            {
                ProtectedTools.Split(this[i], ref bytes,i * sizeof(int));
            }

            return ProtectedTools.EncryptString(bytes);
        }

        /// <summary>
        /// Appends to the current contents instead of replacing them; a byte count that is not a
        /// multiple of four makes ToInt throw on the last chunk.
        /// </summary>
        public void SetEncryptionValue(string value)
        {
            if (string.IsNullOrEmpty(value))
                return;

            byte[] bytes = ProtectedTools.DencryptString(value);
            for (int i = 0; i < bytes.Length; i += sizeof(int))
            {
                Add(ProtectedTools.ToInt(ref bytes,i));
            }
        }

        /// <summary>
        /// A missing key returns an empty string and leaves the constructor's values in place;
        /// otherwise the list is cleared before decoding so the loaded values do not pile onto the
        /// old ones.
        /// </summary>
        public void Load(string key)
        {
            string eValue = PlayerPrefs.GetString(key);
            if (string.IsNullOrEmpty(eValue))
                return;

            Clear();
            SetEncryptionValue(eValue);
        }

        public void Save(string key)
        {
            PlayerPrefs.SetString(key, GetEncryptionValue());
        }
    }

	public class ProtectedParameter : IProtectedPrefs
	{
        int _value = 0;

        readonly bool _range = false;
        readonly int _min;
        readonly int _max;

		/// <summary>
		/// The mask is drawn once per instance from 0 to 254, since the integer Random.Range
		/// excludes its upper bound.
		/// </summary>
		readonly byte _control;

		readonly byte[] _bValue = new byte[4];
		readonly byte[] _bValueControl = new byte[4];

		public ProtectedParameter()
		{
			_control = (byte)UnityEngine.Random.Range(0, 255);
            Value = 0;
            _range = false;
		}

		/// <summary>
		/// _range is set before the initial Value, so with min 5 the parameter starts at 5 rather
		/// than 0.
		/// </summary>
		public ProtectedParameter(int min,int max)
		{
			_control = (byte)UnityEngine.Random.Range(0, 255);
            _range = true;

		    _min = min;
		    _max = max;
            Value = 0;
		}

        public int Value
        {
            get
            {
                // When the masked copy no longer matches, the bytes are skipped and the value
                // cached at the last valid read or write is returned instead.
                if (IsValid)
                    this._value = this._bValue[0] + (this._bValue[1] << 8) +
                                  (this._bValue[2] << 16) + (this._bValue[3] << 24);

                return this._value;
            }
            set
            {
                // Ranged parameters are clamped into [min, max], so with a range of 0 to 10,
                // setting 15 stores 10.
                if (this._range)
                {
                    if (value < this._min)
                        value = this._min;
                    if (value > this._max)
                        value = this._max;
                }

                this._value = value;

                this._bValue[0] = (byte)(value);
                this._bValue[1] = (byte)(value >> 8);
                this._bValue[2] = (byte)(value >> 16);
                this._bValue[3] = (byte)(value >> 24);

                this._bValueControl[0] = (byte)(this._bValue[0] & this._control);
                this._bValueControl[1] = (byte)(this._bValue[1] & this._control);
                this._bValueControl[2] = (byte)(this._bValue[2] & this._control);
                this._bValueControl[3] = (byte)(this._bValue[3] & this._control);
            }
        }

		public bool IsValid
		{
			get
			{
				if (this._bValueControl[0] != (byte)(this._bValue[0] & this._control) ||
					this._bValueControl[1] != (byte)(this._bValue[1] & this._control) ||
					this._bValueControl[2] != (byte)(this._bValue[2] & this._control) ||
					this._bValueControl[3] != (byte)(this._bValue[3] & this._control))
				{
					Debug.LogWarning("Parameter Cheat");
					return false;
				}

				return true;
			}
		}

		public string GetEncryptionValue()
		{
			// Byte 0 is a fresh random mask, bytes 1 to 4 hold the value little-endian, and bytes
			// 5 to 8 hold each value byte ANDed with the mask. With mask 0x0F and value 0x1234
			// this gives 0F 34 12 00 00 04 02 00 00, and the string usually differs between saves.
			byte[] bytes = new byte[9];

			int value = this.Value;

			bytes[0] = (byte)(UnityEngine.Random.Range(0, 255));
			
			bytes[1] = (byte)(value);
			bytes[2] = (byte)(value >> 8);
			bytes[3] = (byte)(value >> 16);
			bytes[4] = (byte)(value >> 24);

			bytes[5] = (byte)(bytes[1] & bytes[0]);
			bytes[6] = (byte)(bytes[2] & bytes[0]);
			bytes[7] = (byte)(bytes[3] & bytes[0]);
			bytes[8] = (byte)(bytes[4] & bytes[0]);

			return ProtectedTools.EncryptString(bytes);
		}

        public void SetEncryptionValue(string value)
		{
			// Empty, short or mismatching data leaves the value unchanged; accepted data still
			// goes through the setter, so a ranged parameter clamps it.
			if (string.IsNullOrEmpty(value))
				return;
			
			byte[] bytes = ProtectedTools.DencryptString(value);
			if (bytes.Length < 9)
				return;
			
			int nValue = bytes[1] + (bytes[2] << 8) + (bytes[3] << 16) + (bytes[4] << 24);

			if ((bytes[1] & bytes[0]) != bytes[5] || (bytes[2] & bytes[0]) != bytes[6] ||
			    (bytes[3] & bytes[0]) != bytes[7] || (bytes[4] & bytes[0]) != bytes[8])
				return;
			
			this.Value = nValue;
		}

        public void Load(string key)
        {
            // A missing key yields an empty string and keeps the current value.
            SetEncryptionValue(PlayerPrefs.GetString(key));
        }

        public void Save(string key)
        {
            PlayerPrefs.SetString(key, GetEncryptionValue());
        }

        public override string ToString()
        {
            return Value.ToString();
        }

        /// <summary>
        /// operators
        /// </summary>

        public static bool operator > (int c1, ProtectedParameter c2)
        {
            return c1 > c2.Value;
        }
        public static bool operator <(int c1, ProtectedParameter c2)
        {
            return c1 < c2.Value;
        }
        public static bool operator >=(int c1, ProtectedParameter c2)
        {
            return c1 >= c2.Value;
        }
        public static bool operator <=(int c1, ProtectedParameter c2)
        {
            return c1 <= c2.Value;
        }
        /// <summary>
        /// Comparisons and arithmetic with an int work on Value, so a null parameter throws
        /// NullReferenceException. Comparing two parameters with == falls back to reference
        /// equality because no overload takes two of them.
        /// </summary>
        public static bool operator ==(int c1, ProtectedParameter c2)
        {
            return c1 == c2.Value;
        }
        public static bool operator ==(ProtectedParameter c2,  int c1)
        {
            return c1 == c2.Value;
        }

        public static bool operator >(ProtectedParameter c1, int c2)
        {
            return c1.Value > c2;
        }
        public static bool operator <(ProtectedParameter c1, int c2)
        {
            return c1.Value < c2;
        }
        public static bool operator >=(ProtectedParameter c1, int c2)
        {
            return c1.Value >= c2;
        }
        public static bool operator <=(ProtectedParameter c1, int c2)
        {
            return c1.Value <= c2;
        }

        public static bool operator !=(ProtectedParameter c2, int c1)
        {
            return !(c2 == c1);
        }
        public static bool operator !=(int c1, ProtectedParameter c2)
        {
            return !(c1 == c2.Value);
        }


        /// <summary>
        /// Changes this instance in place and returns it, so p++ updates the stored value, clamped
        /// at the bounds for a ranged parameter.
        /// </summary>
        public static ProtectedParameter operator ++(ProtectedParameter c)
        {
            c.Value++;
            return c;
        }
        public static ProtectedParameter operator --(ProtectedParameter c)
        {
            c.Value--;
            return c;
        }

        /// <summary>
        /// Results are plain ints, so storing one back has to go through Value.
        /// </summary>
        public static int operator +(ProtectedParameter c, int v)
        {
            return c.Value + v;
        }
        public static int operator -(ProtectedParameter c, int v)
        {
            return c.Value - v;
        }
        public static int operator +(int v, ProtectedParameter c)
        {
            return c.Value + v;
        }
         public static int operator -(int v, ProtectedParameter c)
         {
             return v - c.Value;
         }
	}
}
