/*
 * Polls Unity's location service every frame and raises On_ChangeGPS only when the coordinates
 * differ from the last reported pair. While location is disabled, failed or stopped, it raises
 * On_FailGPS instead. distance separately computes the ellipsoidal distance in metres between two
 * latitude/longitude pairs given in degrees. Start and Update do nothing in the editor.
 */
using UnityEngine;
using UnityBase.Pattern;
using System;

public class GpsManager : SingletonObject<GpsManager>
{
    /// <summary>
    /// Last reported fix; because it starts at 0,0, a first fix of exactly 0,0 is never reported.
    /// </summary>
    float prelatitude = 0 ;

    float prelongitude = 0;

    /// <summary>
    /// Both events start with an empty delegate, so Update can raise them without a null check even
    /// when nothing is subscribed.
    /// </summary>
    public event Action<float, float, UnityEngine.LocationInfo> On_ChangeGPS = delegate (float latitude, float logitude, UnityEngine.LocationInfo Info) { };

    public event Action On_FailGPS = delegate () { };

    public void Start()
    {
        if (Application.isEditor)
            return;
        // Both the desired accuracy and the update distance are 0 metres.
        Input.location.Start(0, 0);

    }

    public void Update()
    {
        if (Application.isEditor)
            return;
        if (Input.location.isEnabledByUser)
        {
            switch (Input.location.status)
            {
                case (LocationServiceStatus.Running):
                    UnityEngine.LocationInfo Info = Input.location.lastData;

                    if (prelatitude != Info.latitude || prelongitude != Info.longitude)
                    {
                        prelatitude = Info.latitude;
                        prelongitude = Info.longitude;
                        On_ChangeGPS(Info.latitude, Info.longitude, Info);
                    }
                    break;
                case (LocationServiceStatus.Initializing):
                    break;
                // On_FailGPS fires on every frame the status stays Failed or Stopped, not just
                // once.
                case (LocationServiceStatus.Failed):
                    On_FailGPS();
                    break;
                case (LocationServiceStatus.Stopped):
                    On_FailGPS();
                    break;
            }
        }
        else
        {
            On_FailGPS();
        }
    }

    //This is an implementation of the vincenty formula that is regularly used for
    //accurate range calculation between two latitude and logitude points

    public double distance(
          double P1_latitude 
        , double P1_longitude
        , double P2_latitude
        , double P2_longitude)
    {
        // Identical points return 0 at once and skip the series below.
        if (P1_latitude == P2_latitude && P1_longitude == P2_longitude)
            return 0;

      
        double lat1 = P1_latitude * (Math.PI / 180);
        double lon1 = P1_longitude * (Math.PI / 180);
        double lat2 = P2_latitude * (Math.PI / 180);
        double lon2 = P2_longitude * (Math.PI / 180);
        double semiMinorAxis = 6356752.31414091;
        double semiMajorAxis = 6378137;
        double flattening = 0.0033528107;
        double lonDelta = lon2 - lon1;
        // These are the reduced latitudes: tan U = (1 − flattening) × tan of the latitude, for
        // each point.
        double tanU1 = (1 - flattening) * Math.Tan(lat1);
        double u1 = Math.Atan(tanU1);
        double sinU1 = Math.Sin(u1);
        double cosU1 = Math.Cos(u1);
        double tanU2 = (1 - flattening) * Math.Tan(lat2);
        double u2 = Math.Atan(tanU2);
        double sinU2 = Math.Sin(u2);
        double cosU2 = Math.Cos(u2);
        // Lambda is taken as the longitude difference and evaluated once.
        double lambda = lonDelta;
        double sinSqSigma = ((cosU2 * Math.Sin(lambda)) * (cosU2 * Math.Sin(lambda))) + (((cosU1 * sinU2) - ((sinU1 * cosU2) * Math.Cos(lambda))) * ((cosU1 * sinU2) - ((sinU1 * cosU2) * Math.Cos(lambda))));
        double cosSigma = (sinU1 * sinU2) + ((cosU1 * cosU2) * Math.Cos(lambda));
        double sigma = Math.Atan2(Math.Sqrt(sinSqSigma), cosSigma);
        double sinAlpha = 0;
        // When sinSqSigma is 0, the division in the else branch would be by zero.
        if (sinSqSigma == 0)
        {
            sinAlpha = 0;
        }
        else
        {
            sinAlpha = (cosU1 * cosU2) * (Math.Sin(lambda) / Math.Sqrt(sinSqSigma));
        }
        double cos2SigmaM = 0;
        // cos²α is recomputed as cos(asin(sinAlpha))²; when it is exactly 0, cos2SigmaM is set to
        // 0 so that it is never divided by.
        if ((Math.Cos(Math.Asin(sinAlpha)) * Math.Cos(Math.Asin(sinAlpha))) == 0)
        {
            cos2SigmaM = 0;
        }
        else
        {
            cos2SigmaM = cosSigma - (((2 * sinU1) * sinU2) / (Math.Cos(Math.Asin(sinAlpha)) * Math.Cos(Math.Asin(sinAlpha))));
        }
        double uSq = (Math.Cos(Math.Asin(sinAlpha)) * Math.Cos(Math.Asin(sinAlpha))) * (((semiMajorAxis * semiMajorAxis) - (semiMinorAxis * semiMinorAxis)) / (semiMinorAxis * semiMinorAxis));
        // A and B are series coefficients in uSq: A scales the result, and B sets the correction
        // deltaSigma that is subtracted from sigma.
        double coefA = 1 + ((uSq / 16384) * (4096 + (uSq * (-768 + (uSq * (320 - (175 * uSq)))))));
        double coefB = (uSq / 1024) * (256 + (uSq * (-128 + (uSq * (74 - (47 * uSq))))));
        // Example, (0,0) to (0,1): U1 = U2 = 0 and sinAlpha = 1, so cos²α is only about 4e-33.
        // That makes uSq tiny, A ≈ 1, B ≈ 0 and deltaSigma ≈ 0, and the result is about
        // semiMinorAxis × 0.017453 ≈ 110,946 m.
        double deltaSigma = coefB * (Math.Sqrt(sinSqSigma) * (cos2SigmaM + ((coefB / 4) * ((cosSigma * (-1 + ((2 * cos2SigmaM) * cos2SigmaM))) - (((coefB / 6) * cos2SigmaM) * ((-3 + (4 * sinSqSigma)) * (-3 + ((4 * cos2SigmaM) * cos2SigmaM))))))));
        double coefC = (flattening / 16) * (Math.Cos(Math.Asin(sinAlpha)) * Math.Cos(Math.Asin(sinAlpha))) * (4 + (flattening * (4 - (3 * (Math.Cos(Math.Asin(sinAlpha)) * Math.Cos(Math.Asin(sinAlpha)))))));
        double nextLambda = lonDelta + ((1 - coefC) * (flattening * sinAlpha)) * (Math.Acos(cosSigma) + ((coefC * Math.Sin(Math.Acos(cosSigma))) * (cos2SigmaM + ((coefC * cosSigma) * (-1 + ((2 * cos2SigmaM) * cos2SigmaM))))));
        // The result is scaled by semiMinorAxis, so its unit is that of semiMinorAxis (metres).
        return semiMinorAxis * ((coefA * (sigma - deltaSigma)));
    }
}
