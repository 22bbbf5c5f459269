/*
 * Supplies ids: NextId returns a counter persisted in PlayerPrefs, and RandomString returns eight
 * random capital letters or digits.
 */
using System.Linq;
using UnityEngine;

public class IdFactory : MonoBehaviour
{

    const string PP_ID_KEY = "Id_Key";

    static string _lastRandomString;

    public static int NextId
    {
        get
        {
            // The first read returns 1 and stores it; each later read, even after a restart,
            // returns the stored value plus one.
            int id = 1;
            if (PlayerPrefs.HasKey(PP_ID_KEY))
            {
                id = PlayerPrefs.GetInt(PP_ID_KEY);
                id++;
            }
            PlayerPrefs.SetInt(PP_ID_KEY, id);
            return id;
        }
    }


    public static string RandomString
    {
        get
        {
            string chars = "ABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789";
            var random = new System.Random();
            var result = new string(
                System.Linq.Enumerable.Repeat(chars, 8)
                          .Select(s => s[random.Next(s.Length)])
                          .ToArray());

            // Retries only until the result differs from the immediately previous one, so earlier
            // values may repeat.
            if (_lastRandomString == result)
                return RandomString;
            else
                _lastRandomString = result;
            return result;
        }
    }
}
