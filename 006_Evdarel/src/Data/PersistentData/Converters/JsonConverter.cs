/*
 * Converts persistent data to UTF-8 JSON bytes and back by reflecting over public instance fields.
 * ObjectToJson and JsonToObject recurse through nested classes, structs, arrays and List<> fields.
 * Both delegate int, float, bool, string and enum values to a pair of TryGetAtomicValue overloads
 * that map them to and from single JSON nodes. Enums are written by name, not by number.
 * Properties and non-public fields are neither written nor read.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Evdarel.Utilities;
using I2.Loc.SimpleJSON;
using JetBrains.Annotations;

namespace Evdarel.Data.PersistentData.Converters
{
    [UsedImplicitly]
    public sealed class JsonConverter : IPersistentDataConverter
    {
        /// <summary>
        /// Serializes the whole object graph to a JSON string before encoding it as bytes.
        /// </summary>
        public byte[] ConvertToBytes(IPersistentData data) => ObjectToJson(data).ToString().ToBytes();

        public IPersistentData ConvertFromBytes(byte[] buffer, Type dataType)
        {
            var rootNode = JSONNode.Parse(buffer.AsUtf8String());
            // The cast requires dataType to describe an IPersistentData type.
            return (IPersistentData) JsonToObject(rootNode, dataType);
        }

        private JSONNode ObjectToJson(object obj)
        {
            // A null object, including a null nested field, is written as an empty JSON object
            // rather than as JSON null.
            if (obj == null)
                return new JSONClass();

            var objType = obj.GetType();
            // Lets a top-level value or list element that is itself a primitive or enum become a
            // single value node.
            if (TryGetAtomicValue(objType, obj, out var node))
                return node;

            var classNode = new JSONClass();
            var objFields = objType.GetFields(BindingFlags.Instance | BindingFlags.Public);
            foreach (var objField in objFields)
            {
                var fieldType = objField.FieldType;
                var fieldValue = objField.GetValue(obj);
                if (TryGetAtomicValue(fieldType, fieldValue, out node))
                    classNode[objField.Name] = node;
                else if (fieldType.IsArray || fieldType.IsGenericType &&
                         fieldType.GetGenericTypeDefinition() == typeof(List<>))
                {
                    var arrayNode = new JSONArray();
                    var list = (IEnumerable) objField.GetValue(obj);
                    foreach (var item in list)
                        arrayNode.Add(ObjectToJson(item));

                    classNode[objField.Name] = arrayNode;
                }
                else if (fieldType.IsClass || fieldType.IsValueType)
                    classNode[objField.Name] = ObjectToJson(objField.GetValue(obj));
            }

            return classNode;
        }

        private object JsonToObject(JSONNode rootNode, Type dataType)
        {
            // Atomic target types are read directly from the node; this covers array and list
            // elements of primitive or enum type.
            if (TryGetAtomicValue(dataType, rootNode, out var dataObj))
                return dataObj;

            // Activator.CreateInstance needs a public parameterless constructor, which structs
            // always have.
            dataObj = Activator.CreateInstance(dataType);
            var dataFields = dataType.GetFields(BindingFlags.Instance | BindingFlags.Public);
            foreach (var classField in dataFields)
            {
                var fieldNode = rootNode[classField.Name];
                var fieldType = classField.FieldType;
                if (!TryGetAtomicValue(fieldType, fieldNode, out var fieldValue))
                {
                    if (fieldType.IsArray)
                    {
                        // The array length comes from the JSON node's element count.
                        var array = Array.CreateInstance(fieldType.GetElementType(), fieldNode.Count);
                        for (var i = 0; i < fieldNode.Count; i++)
                        {
                            var arrayElement = JsonToObject(fieldNode[i], fieldType.GetElementType());
                            array.SetValue(arrayElement, i);
                        }

                        fieldValue = array;
                    }
                    else if (fieldType.IsGenericType && fieldType.GetGenericTypeDefinition() == typeof(List<>))
                    {
                        var list = (IList) Activator.CreateInstance(fieldType);
                        for (var i = 0; i < fieldNode.Count; i++)
                        {
                            var listElement = JsonToObject(fieldNode[i], fieldType.GetGenericArguments()[0]);
                            list.Add(listElement);
                        }

                        fieldValue = list;
                    }
                    else if (fieldType.IsClass || fieldType.IsValueType)
                        fieldValue = JsonToObject(fieldNode, fieldType);
                    else continue;
                }

                // Each recognised field overwrites whatever value the constructor set.
                classField.SetValue(dataObj, fieldValue);
            }

            return dataObj;
        }

        private static bool TryGetAtomicValue(Type fieldType, JSONNode node, out object fieldValue)
        {
            fieldValue = null;
            if (fieldType == typeof(int))
                fieldValue = node.AsInt;
            else if (fieldType == typeof(float))
                fieldValue = node.AsFloat;
            else if (fieldType == typeof(bool))
                fieldValue = node.AsBool;
            else if (fieldType == typeof(string))
                fieldValue = node.Value;
            else if (fieldType.IsEnum)
            {
                var names = Enum.GetNames(fieldType);
                var values = Enum.GetValues(fieldType);
                // Enum lookup uses the exact name; an unknown or missing name falls back to the
                // first declared value, e.g. reading "Medium" into an enum declared Low, High
                // gives Low.
                var valueIndex = Array.IndexOf(names, node.Value);
                fieldValue = valueIndex >= 0 ? values.GetValue(valueIndex) : values.GetValue(0);
            }

            else
                return false;

            return true;
        }

        /// <summary>
        /// Counterpart used when writing: it matches on the runtime value, while enums are detected
        /// through the type passed in.
        /// </summary>
        private static bool TryGetAtomicValue(Type type, object value, out JSONNode node)
        {
            switch (value)
            {
                case int intVal:
                    node = new JSONData(intVal);
                    break;

                case float floatVal:
                    node = new JSONData(floatVal);
                    break;

                case bool boolVal:
                    node = new JSONData(boolVal);
                    break;
                case string stringVal:
                    // Relies on the implicit conversion from string to a JSON node.
                    node = stringVal;
                    break;

                default:
                    if (type.IsEnum)
                    {
                        var names = Enum.GetNames(type);
                        var values = Enum.GetValues(type);
                        // The value's position in GetValues selects the matching declared name,
                        // and that name is stored in the JSON.
                        var valueIndex = Array.IndexOf(values, value);
                        node = names[valueIndex];
                    }
                    else
                    {
                        node = null;
                        return false;
                    }

                    break;
            }
            
            return true;
        }
    }
}
