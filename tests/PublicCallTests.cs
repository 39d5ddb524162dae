/*
 * Calls public methods outside a full scene: GPS distance, the Mapbox Singleton helper, list rows'
 * SetData, marker selection, and the Android call back to the login scene.
 */
using Host;
using UnityBase.Pattern;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PublicCallTests : GameTest
{
    [Fact]
    public void W2_GpsDistanceIsMetresBetweenTwoPoints()
    {
        GpsManager gps = SingletonObject<GpsManager>._Instance;
        // 0.01° of latitude is about 1,112 m.
        Assert.InRange(gps.distance(37.5, 127.0, 37.51, 127.0), 1105, 1115);
        // 0.01° of longitude at 37.5° is about 1,112 × cos 37.5° ≈ 882 m.
        Assert.InRange(gps.distance(37.5, 127.0, 37.5, 127.01), 875, 890);
        Assert.InRange(gps.distance(37.5, 127.0, 40.7, -74.0), 11.07e6, 11.1e6);
        // Two identical points give exactly zero.
        Assert.Equal(0, gps.distance(37.5, 127.0, 37.5, 127.0));
    }

    public class Probe : MonoBehaviour
    {
    }

    public class NewProbe : MonoBehaviour
    {
    }

    [Fact]
    public void W2_MapboxSingletonMakesOneHiddenHostOrPlainInstance()
    {
        // An object already named "_" plus the type's name is adopted as the host: it gets
        // HideAndDontSave, later calls return the same instance, and only one component is added.
        GameObject existing = new GameObject("_Probe");
        Probe probe = Mapbox.Unity.Utilities.Singleton<Probe>.Instance;
        Assert.Same(existing, probe.gameObject);
        Assert.Equal(HideFlags.HideAndDontSave, existing.hideFlags);
        Assert.Same(probe, Mapbox.Unity.Utilities.Singleton<Probe>.Instance);
        Assert.Single(existing.GetComponents<Probe>());
        // With no such object present, one named "_NewProbe" is created.
        Assert.Same(Mapbox.Unity.Utilities.Singleton<NewProbe>.Instance.gameObject, GameObject.Find("_NewProbe"));
        Assert.Same(Mapbox.Unity.Utilities.Singleton<UserData>.Instance, Mapbox.Unity.Utilities.Singleton<UserData>.Instance);
    }

    [Fact]
    public void W2_ListRowsShowTheirData()
    {
        Boot();
        // The row is built by hand; SetData writes the comment into the child Text.
        GameObject row = Ui.Add(null, "ResultItem", typeof(GameResultItem));
        Ui.Add(row, "Item", typeof(Image));
        Text comment = Ui.Text(row, "Text", "");
        row.GetComponent<GameResultItem>().SetData("10 캣코인 획득");
        Assert.Equal("10 캣코인 획득", comment.text);

        PetSelectScrollItem pet = Ui.Add(null, "PetItem", typeof(Image), typeof(PetSelectScrollItem)).GetComponent<PetSelectScrollItem>();
        pet.SetData(Singleton<GlobalData>._Instance.LD_PetData.GetPetData(2));
        // The pet row's image uses the sprite named after the pet, cat2 for pet 2.
        Assert.Equal("cat2", pet.GetComponent<Image>().sprite.name);
    }

    [Fact]
    public void W2_MarkerBoxAnimationsFollowTheSelection()
    {
        MapBoxMarker marker = Ui.Add<MapBoxMarker>(null, "Marker");
        MapBoxMarker other = Ui.Add<MapBoxMarker>(null, "Marker");
        foreach (MapBoxMarker m in new[] { marker, other })
        {
            Ui.Add(Ui.Add(m.gameObject, "Marker"), "Box", typeof(Animator));
            m.SetMarkerData(new MarkerData(new JSONObject("{\"id\":1,\"no\":\"7\",\"typ\":\"ALIN\",\"idnfr\":null,\"nm\":\"가게\",\"addr\":\"\",\"tel\":\"\",\"cat\":\"Restaurant\",\"ano\":\"0\",\"distance\":10,\"lat\":37.5,\"lng\":127.0,\"rwd\":\"1\"}")), null);
        }
        // Both markers get the same data; a distance selection alone makes a marker active.
        Assert.False(marker.ActiveState());
        marker.On_SelectedMarkerDistane();
        Assert.True(marker.ActiveState());

        // When one marker is selected, the other hides and loses its active state.
        marker.On_SelectedMarker(marker.gameObject);
        other.On_SelectedMarker(marker.gameObject);
        Assert.True(marker.ActiveState() && marker.gameObject.activeSelf);
        Assert.False(other.ActiveState() || other.gameObject.activeSelf);

        // A null selection shows every marker again and clears the active state.
        marker.On_SelectedMarker(null);
        other.On_SelectedMarker(null);
        Assert.False(marker.ActiveState() || !marker.gameObject.activeSelf || !other.gameObject.activeSelf);
    }

    [Fact]
    public void W2_AndroidMainMenuGoesBackToLogin()
    {
        SignInWithPet("s_Navi");
        // The Android MainMenu message loads the login scene.
        Assert.Contains("scene: s_LogIn", Run("android MainMenu", "wait 0.1"));
    }
}
