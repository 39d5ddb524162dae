using UnityEngine;
using UnityBase.Pattern;
using System;

public class GpsManager : SingletonObject<GpsManager>
{
    float prelatitude = 0 ;

    float prelongitude = 0;

    /// <summary>
    /// Both events start with an empty delegate, so they are never null and can be raised with no
    /// subscribers.
    /// </summary>
    public event Action<float, float, UnityEngine.LocationInfo> On_ChangeGPS = delegate (float latitude, float logitude, UnityEngine.LocationInfo Info) { };

    public event Action On_FailGPS = delegate () { };

    public void Start()
    {
        if (Application.isEditor)
            return;
        // Accuracy 0 and update distance 0 ask for every position change.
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

                    // Fires only when the position differs from the last one reported. The stored
                    // values start at 0, so a first fix of exactly (0,0) is not reported.
                    if (prelatitude != Info.latitude || prelongitude != Info.longitude)
                    {
                        prelatitude = Info.latitude;
                        prelongitude = Info.longitude;
                        On_ChangeGPS(Info.latitude, Info.longitude, Info);
                    }
                    break;
                case (LocationServiceStatus.Initializing):
                    break;
                // On_FailGPS is raised every frame while the service is failed, stopped or
                // disabled, so handlers must tolerate repeated calls.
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
        // Identical points return 0 without running the formula.
        if (P1_latitude == P2_latitude && P1_longitude == P2_longitude)
            return 0;

      
        // Degrees are converted to radians.
        double a1 = P1_latitude * (3.141592653589793 / 180);
        double b1 = P1_longitude * (3.141592653589793 / 180);
        double a2 = P2_latitude * (3.141592653589793 / 180);
        double b2 = P2_longitude * (3.141592653589793 / 180);
        double num5 = 6356752.31414091;
        double num6 = 6378137;
        double num7 = 0.0033528107;
        double num8 = num7 + (num7 * num7);
        double num9 = num8 / 2;
        double num10 = (num7 * num7) / 2;
        double num11 = (num7 * num7) / 8;
        double num12 = (num7 * num7) / 16;
        double v = b2 - b1;
        double num13 = (1 - num7) * Math.Tan(a1);
        double x = Math.Atan(num13);
        double num14 = Math.Sin(x);
        double num15 = Math.Cos(x);
        double num16 = (1 - num7) * Math.Tan(a2);
        double num17 = Math.Atan(num16);
        double num18 = Math.Sin(num17);
        double num19 = Math.Cos(num17);
        double p = v;
        double num22 = ((num19 * Math.Sin(p)) * (num19 * Math.Sin(p))) + (((num15 * num18) - ((num14 * num19) * Math.Cos(p))) * ((num15 * num18) - ((num14 * num19) * Math.Cos(p))));
        double num20 = (num14 * num18) + ((num15 * num19) * Math.Cos(p));
        double d = Math.Atan2(Math.Sqrt(num22), num20);
        double num23 = 0;
        // When num22 is 0, the division in the else branch would be by zero.
        if (num22 == 0)
        {
            num23 = 0;
        }
        else
        {
            num23 = (num15 * num19) * (Math.Sin(p) / Math.Sqrt(num22));
        }
        double num24 = 0;
        // This guards the division by the squared cosine when it is 0.
        if ((Math.Cos(Math.Asin(num23)) * Math.Cos(Math.Asin(num23))) == 0)
        {
            num24 = 0;
        }
        else
        {
            num24 = num20 - (((2 * num14) * num18) / (Math.Cos(Math.Asin(num23)) * Math.Cos(Math.Asin(num23))));
        }
        double num27 = (Math.Cos(Math.Asin(num23)) * Math.Cos(Math.Asin(num23))) * (((num6 * num6) - (num5 * num5)) / (num5 * num5));
        double num28 = 1 + ((num27 / 16384) * (4096 + (num27 * (-768 + (num27 * (320 - (175 * num27)))))));
        double num29 = (num27 / 1024) * (256 + (num27 * (-128 + (num27 * (74 - (47 * num27))))));
        double num25 = num29 * (Math.Sqrt(num22) * (num24 + ((num29 / 4) * ((num20 * (-1 + ((2 * num24) * num24))) - (((num29 / 6) * num24) * ((-3 + (4 * num22)) * (-3 + ((4 * num24) * num24))))))));
        double num26 = (num7 / 16) * (Math.Cos(Math.Asin(num23)) * Math.Cos(Math.Asin(num23))) * (4 + (num7 * (4 - (3 * (Math.Cos(Math.Asin(num23)) * Math.Cos(Math.Asin(num23)))))));
        double num = v + ((1 - num26) * (num7 * num23)) * (Math.Acos(num20) + ((num26 * Math.Sin(Math.Acos(num20))) * (num24 + ((num26 * num20) * (-1 + ((2 * num24) * num24))))));
        // The result is scaled by num5, so its unit is num5's unit.
        double num4 = num5 * ((num28 * (d - num25)));
        return num4;
    }
}
