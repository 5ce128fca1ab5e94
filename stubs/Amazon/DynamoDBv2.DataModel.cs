// Stand-in for the AWS DynamoDB object persistence model: the mapping attributes and a context that loads, saves and deletes objects in the table files.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace Amazon.DynamoDBv2.DataModel
{
	[AttributeUsage(AttributeTargets.Class)]
	public class DynamoDBTableAttribute : Attribute
	{
		public DynamoDBTableAttribute(string tableName)
		{
			TableName = tableName;
		}

		internal string TableName { get; private set; }
	}

	[AttributeUsage(AttributeTargets.Property)]
	public class DynamoDBPropertyAttribute : Attribute
	{
	}

	public class DynamoDBHashKeyAttribute : DynamoDBPropertyAttribute
	{
	}

	public class DynamoDBRangeKeyAttribute : DynamoDBPropertyAttribute
	{
	}

	/// <summary>
	/// Marks the range key of local secondary indexes; the indexes are queried by the attribute
	/// their key condition names, so the names are not needed.
	/// </summary>
	public class DynamoDBLocalSecondaryIndexRangeKeyAttribute : DynamoDBPropertyAttribute
	{
		public DynamoDBLocalSecondaryIndexRangeKeyAttribute(params string[] indexNames)
		{
		}
	}

	public delegate void AmazonDynamoDBCallback(AmazonDynamoDBResult result);

	public delegate void AmazonDynamoDBCallback<T>(AmazonDynamoDBResult<T> result);

	public class AmazonDynamoDBResult
	{
		internal AmazonDynamoDBResult(Exception exception)
		{
			Exception = exception;
		}

		public Exception Exception { get; private set; }
	}

	public class AmazonDynamoDBResult<T> : AmazonDynamoDBResult
	{
		internal AmazonDynamoDBResult(T result, Exception exception) : base(exception)
		{
			Result = result;
		}

		public T Result { get; private set; }
	}

	/// <summary>
	/// Maps each property that has a [DynamoDB...] attribute to the item attribute of the same
	/// name: strings to S, byte arrays to B, numbers to N. Null properties are left out of the
	/// item, and attributes missing from an item leave their property at its default. Calls run at
	/// once on the calling thread.
	/// </summary>
	public class DynamoDBContext
	{
		public DynamoDBContext(IAmazonDynamoDB client)
		{
		}

		public void LoadAsync<T>(object hashKey, object rangeKey, AmazonDynamoDBCallback<T> callback)
		{
			T value = default(T);
			Exception error = null;
			try
			{
				Dictionary<string, StoredAttribute> item = TableFile.Read(Table<T>()).FirstOrDefault(i => HasKey<T>(i, hashKey, rangeKey));
				if (item != null)
				{
					value = Activator.CreateInstance<T>();
					foreach (PropertyInfo property in Properties<T>())
					{
						StoredAttribute attribute;
						if (item.TryGetValue(property.Name, out attribute))
						{
							property.SetValue(value, FromAttribute(attribute, property.PropertyType));
						}
					}
				}
			}
			catch (Exception e)
			{
				value = default(T);
				error = e;
			}
			LocalService.Callback(() => callback(new AmazonDynamoDBResult<T>(value, error)));
		}

		/// <summary>
		/// Replaces the whole item with the same keys.
		/// </summary>
		public void SaveAsync<T>(T value, AmazonDynamoDBCallback callback)
		{
			Run<T>(items =>
			{
				var item = new Dictionary<string, StoredAttribute>();
				foreach (PropertyInfo property in Properties<T>())
				{
					object propertyValue = property.GetValue(value);
					if (propertyValue != null)
					{
						item[property.Name] = ToAttribute(propertyValue);
					}
				}
				items.RemoveAll(i => HasKey<T>(i, Key<T, DynamoDBHashKeyAttribute>().GetValue(value), Key<T, DynamoDBRangeKeyAttribute>().GetValue(value)));
				items.Add(item);
			}, callback);
		}

		public void DeleteAsync<T>(object hashKey, object rangeKey, AmazonDynamoDBCallback callback)
		{
			Run<T>(items => items.RemoveAll(i => HasKey<T>(i, hashKey, rangeKey)), callback);
		}

		private static void Run<T>(Action<List<Dictionary<string, StoredAttribute>>> change, AmazonDynamoDBCallback callback)
		{
			Exception error = null;
			try
			{
				lock (LocalService.Lock)
				{
					List<Dictionary<string, StoredAttribute>> items = TableFile.Read(Table<T>());
					change(items);
					TableFile.Write(Table<T>(), items);
				}
			}
			catch (Exception e)
			{
				error = e;
			}
			LocalService.Callback(() => callback(new AmazonDynamoDBResult(error)));
		}

		private static string Table<T>()
		{
			return typeof(T).GetCustomAttribute<DynamoDBTableAttribute>().TableName;
		}

		private static IEnumerable<PropertyInfo> Properties<T>()
		{
			return typeof(T).GetProperties().Where(p => p.IsDefined(typeof(DynamoDBPropertyAttribute)));
		}

		private static PropertyInfo Key<T, TKey>() where TKey : DynamoDBPropertyAttribute
		{
			return Properties<T>().First(p => p.IsDefined(typeof(TKey)));
		}

		private static bool HasKey<T>(Dictionary<string, StoredAttribute> item, object hashKey, object rangeKey)
		{
			return Same(item, Key<T, DynamoDBHashKeyAttribute>().Name, hashKey) && Same(item, Key<T, DynamoDBRangeKeyAttribute>().Name, rangeKey);
		}

		private static bool Same(Dictionary<string, StoredAttribute> item, string attribute, object key)
		{
			StoredAttribute stored;
			StoredAttribute wanted = ToAttribute(key);
			return item.TryGetValue(attribute, out stored) && stored.S == wanted.S && stored.N == wanted.N;
		}

		private static StoredAttribute ToAttribute(object value)
		{
			if (value is string)
			{
				return new StoredAttribute { S = (string)value };
			}
			if (value is byte[])
			{
				return new StoredAttribute { B = (byte[])value };
			}
			return new StoredAttribute { N = Convert.ToString(value, CultureInfo.InvariantCulture) };
		}

		private static object FromAttribute(StoredAttribute attribute, Type type)
		{
			if (type == typeof(string))
			{
				return attribute.S;
			}
			if (type == typeof(byte[]))
			{
				return attribute.B;
			}
			return Convert.ChangeType(attribute.N, type, CultureInfo.InvariantCulture);
		}
	}
}
