// Host example: the pet model prefabs Pet/cat{Type} for every pet of Pet.xml, and the pet object (PetControll with
// its CatEyeAnimation) that the map, pet room and game scenes put where the pet stands.
using System.Collections.Generic;
using UnityEngine;

namespace Host
{
    public static class Pets
    {
        public static void Register()
        {
            LocalPetData pets = new LocalPetData(Resources.Load<TextAsset>("Xml/Pet"));
            foreach (PetData pet in pets.GetPetDataList(new List<UserPetData>()))
            {
                string name = "cat" + pet.Type;
                StandIn.RegisterPrefab("Pet/" + name, () => Model(name));
            }
        }

        /// <summary>A cat: PetModel on its Animator, a textured head with the cap slot, a skinned body with the vest slot.</summary>
        static GameObject Model(string name)
        {
            GameObject root = Ui.Add(null, name, typeof(Animator), typeof(PetModel));
            Animator anim = root.GetComponent<Animator>();
            anim.loopingStates.AddRange(new[] { "Idle", "move", "BHighLoop" });
            PetModel model = root.GetComponent<PetModel>();
            model.Anim = anim;
            model.Head = Ui.Add(root, "Head", typeof(MeshRenderer));
            model.Cap = Ui.Add(model.Head, "Cap").transform;
            GameObject body = Ui.Add(root, "Body", typeof(SkinnedMeshRenderer));
            model.Bast = Ui.Add(body, "Bast").transform;
            model.BodyList.Add(body);
            return root;
        }

        /// <summary>The object that shows the user's pet, tapped through its collider: PetControll loads the model
        /// under it and makes the CatEyeAnimation beside it blink once the face is set.</summary>
        public static PetControll Controll(GameObject parent, string name = "Pet")
        {
            GameObject pet = Ui.Add(parent, name, typeof(PetControll), typeof(CatEyeAnimation), typeof(BoxCollider));
            pet.GetComponent<CatEyeAnimation>().enabled = false;
            return pet.GetComponent<PetControll>();
        }
    }
}
