/*
 * Turns numeric codes from geodatabase objects, attributes and attribute values into display
 * names, using a CGeoDatabaseDictionary wrapped around the caller's dictionary interface. Each
 * lookup first sets the plain numeric code as text, then asks the dictionary for a name. Errors
 * change the result rather than reaching the caller: they fall back to the code or return the
 * exception message. It also converts terminated byte arrays to strings.
 */
using System;
using LorveDex.GeoDatabase;

namespace LorveDex.Utils
{
    public class ZenriTixUtils
    {
        //---------------------------------------------------------------------------
       public static string GetTitle(IGeoObject GeoObj)
        {
            // Stays null when GeoObj is null, so callers get null rather than a code string in
            // that case.
            string ObjectCaption = null;
            try
            {
                if (GeoObj != null)
                {
                    //By default, return Class Code
                    ObjectCaption = GeoObj.ClassCode.ToString();

                    //Get More informative Caption
                    IGeoDatabaseDictionary pGeoDBDictionary = (IGeoDatabaseDictionary)GeoObj.Owner.Owner;
                    if (pGeoDBDictionary != null)
                    {
                        CGeoDatabaseDictionary geodb = null;
                        // If building the wrapper or the name lookup throws, this inner catch
                        // keeps the class code text already set, so the caption falls back to the
                        // numeric code.
                        try
                        {
                            geodb = new CGeoDatabaseDictionary(pGeoDBDictionary);
                            ObjectCaption = geodb.GetClassName(GeoObj.ClassCode);
                        }
                        catch (System.Exception err)
                        {
                            string sErrMsg = err.Message;
                        }
                    }
                }
            }
            catch (System.Exception err)
            {
                // Failures outside the inner try, such as walking the owner chain, make the
                // exception message itself the returned caption.
                ObjectCaption = err.Message;
            }
            return ObjectCaption;
        }
        //---------------------------------------------------------------------------
        public static string GetTitle(IGeoAttribute GeoAttr, IGeoDatabaseDictionary pIGeoDatabaseDictionary)
        {
            string ObjectCaption = null;
            try
            {
                if (GeoAttr != null)
                {
                    //By default, return Attribute Code
                    ObjectCaption = GeoAttr.ClassCode.ToString();
                    
                    // Without a dictionary, the attribute's ClassCode text is returned unchanged.
                    if (pIGeoDatabaseDictionary != null)
                    {
                        CGeoDatabaseDictionary geodb = null;
                        try
                        {
                            geodb = new CGeoDatabaseDictionary(pIGeoDatabaseDictionary);
                            ObjectCaption = geodb.GetAttributeName(GeoAttr.ClassCode);
                        }
                        catch (System.Exception err)
                        {
                            string sErrMsg = err.Message;
                        }
                    }
                }
            }
            catch (System.Exception err)
            {
                ObjectCaption = err.Message;
            }
            return ObjectCaption;
        }
        //---------------------------------------------------------------------------
        public static  string GetAttributeValueName(int AttrValue, IGeoAttribute GeoAttr, IGeoDatabaseDictionary pIGeoDatabaseDictionary)
        {
            // Unlike the GetTitle overloads, a missing dictionary or attribute returns null
            // instead of the numeric text.
            if (pIGeoDatabaseDictionary == null ||
                GeoAttr == null)
                return null;

            string Value = null;
            try
            {
                Value = AttrValue.ToString();
                CGeoDatabaseDictionary geodb = new CGeoDatabaseDictionary(pIGeoDatabaseDictionary);
                Value = geodb.GetAttributeValueName(GeoAttr.ClassCode,AttrValue);
            }
            catch (System.Exception err)
            {
                // Any exception, including one from the name lookup, replaces the numeric text set
                // above with the exception message.
                Value = err.Message;        
            }
            return Value;
        }
        //---------------------------------------------------------------------------
        //---------------------------------------------------------------------------
        public static string ZeroEndedByteArray2String(byte[] abtZeroString)
	    {
	        // The last byte is taken as the terminator and dropped without checking its value.
	        // Each remaining byte becomes the char with the same code, so {72,105,0} gives "Hi".
	        char[] cstr = new char [abtZeroString.Length-1];

            for (int i = 0; i < (abtZeroString.Length-1); i++)
                cstr[i] = (char) abtZeroString[i];

	        return  new string(cstr);
	    }
        //---------------------------------------------------------------------------
    }
}
