/*
 * Places a pooled obstacle at a random child spawn point, rewinds its tree or animal animations
 * each time it is enabled, and returns it to its pool. Awake caches the transform and starts a
 * tagged lookup of the despawn parent. Falling trees play the clip, then sound, then particles.
 * Animals walk by LeanTween, pause on hit, then go back to idle. Despawning goes through
 * PoolManager.Pools keyed by PoolName, with DespawnParent as the new parent.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class ObsticleTrigger : MonoBehaviour
{
    private GameManager manager;
    public Transform[] SpawnPointsArray;
    public Transform Position;
    public int SpawnLength;
    public int SpawnPick;
    public bool FixedObsticle;
    public GameObject PositionsParent;
    public bool Tree;
    public bool Fence;
    public GameObject Fence02;
    public bool TreeFall;
    public bool AnimalObstical;
    public bool Difficulty01;
    public bool Difficulty02;
    public bool Difficulty03;
    public bool Difficulty04;
    public Transform DespawnParent;
    private Transform myTransform;
    public Transform target;
    public string PoolName;
    public bool UnspawnObsticalTrue;
    public GameObject ParticlesLeaves;
    public GameObject ParticlesDust;
    public GameObject AnimationMesh;
    public AudioSound AudioSoundScript;
    public float AnimalStartPosX;

    public virtual void Awake() //Awake is always called before any Start functions
    {
        myTransform = transform;
        StartCoroutine(FindDespawnParent());
    }

    public virtual IEnumerator FindDespawnParent()
    {   ////finding scene despawn parent
        // Searches only when nothing was assigned and a tagged object exists; DespawnParent stays
        // unset until the random wait of up to one second ends.
        if ((DespawnParent == null) && GameObject.FindWithTag("DespawnParent"))
        {
            yield return new WaitForSeconds(Random.value);
            DespawnParent = GameObject.FindWithTag("DespawnParent").transform;
        }
    }

    public virtual IEnumerator RandomSpawn(GameObject SpawnPointsParent)
    {
        // The half-second wait comes first, so an obstacle disabled or despawned in that time is
        // not moved.
        yield return new WaitForSeconds(0.5f);
        if (gameObject.activeInHierarchy == true)
        {
            // The array is rebuilt from the current children on every call.
            SpawnPointsArray = new Transform[SpawnPointsParent.transform.childCount];
            for (var i = 0; (i < SpawnPointsParent.transform.childCount); i++)
                SpawnPointsArray[i] = SpawnPointsParent.transform.GetChild(i).transform;
            SpawnLength = SpawnPointsArray.Length;
            // Integer Random.Range excludes the maximum, so with 4 children SpawnPick is 0 to 3.
            SpawnPick = Random.Range(0, SpawnLength);
            Position = SpawnPointsArray[SpawnPick];
            myTransform.position = Position.transform.position;
        }
    }

    public virtual void Unspawn()
    {
        // Fixed obstacles are never pooled by this path, while UnspawnObstical despawns whatever
        // FixedObsticle holds.
        if (!FixedObsticle)
            PoolManager.Pools[PoolName].Despawn(myTransform, DespawnParent);
    }

    public virtual void UnspawnObstical()
    {
        StartCoroutine(UnspawnObsticalNow());
    }

    public virtual IEnumerator UnspawnObsticalNow()
    {
        // Defers the despawn by one frame.
        yield return null;
        PoolManager.Pools[PoolName].Despawn(myTransform, DespawnParent);
    }

    public virtual void LookAtTarget()
    {
        transform.LookAt(target);
    }

    public virtual void OnEnable()
    {
        // Runs on each spawn from the pool, so state left from the previous use is rewound and the
        // particles are hidden.
        if (TreeFall)
        {
            StartCoroutine(ResetTreeAnimation());
            ParticlesActivate(false);
        }
        if (AnimalObstical)
        {
            StartCoroutine(ResetAnimalAnimation());
            // Records the local x held at enable time.
            AnimalStartPosX = gameObject.transform.localPosition.x;
        }

        // The second fence is shown only when Random.value is above 0.5, so about half the time.
        if (Fence)
            if (!(Random.value <= 0.5f))
                Fence02.SetActive(true);
            else
                Fence02.SetActive(false);

    }

    public virtual void ParticlesActivate(bool Activition)
    {
        ParticlesLeaves.SetActive(Activition);
        ParticlesDust.SetActive(Activition);
    }

    public virtual IEnumerator FallTreeAnimation()
    { //for trees only
        if (TreeFall)
        {
            AnimationMesh.GetComponent<Animation>().Play("TreeStump14");
            yield return new WaitForSeconds(0.5f);
            StartCoroutine(AudioSoundScript.PlaySound());
            yield return new WaitForSeconds(0.3f);
            ParticlesActivate(true);
        }
    }

    public virtual IEnumerator ResetTreeAnimation()
    { //for trees only
        if (TreeFall)
        {
            // Rewinding, playing for one frame and then stopping leaves the mesh posed at the
            // clip's first frame.
            AnimationMesh.GetComponent<Animation>()["TreeStump14"].time = 0;
            AnimationMesh.GetComponent<Animation>().Play("TreeStump14");
            yield return null;
            AnimationMesh.GetComponent<Animation>().Stop("TreeStump14");
        }
    }

    public virtual void AnimalAnimation()
    {
        // Clears any tween still running on this object before a new walk starts.
        LeanTween.cancel(gameObject);
        if (AnimalObstical)
        {
            AnimationMesh.GetComponent<Animation>().CrossFade("walk_", 0.2f);
            // A yaw of exactly 0 walks to local x -5 over 4 seconds; any other yaw walks to +5.
            if (transform.localEulerAngles.y == 0)
                LeanTween.moveLocalX(gameObject, -5, 4f).setEase(LeanTweenType.linear);
            else
                LeanTween.moveLocalX(gameObject, 5, 4f).setEase(LeanTweenType.linear);
        }
    }

    public virtual IEnumerator AnimalAnimationStop()
    {
        if (AnimalObstical)
        {
            LeanTween.pause(gameObject);
            AnimationMesh.GetComponent<Animation>().CrossFade("getHit_", 0.3f);
            StartCoroutine(AudioSoundScript.PlaySound());
            // The paused tween resumes only after the full hit clip has played.
            yield return new WaitForSeconds(AnimationMesh.GetComponent<Animation>()["getHit_"].length);
            LeanTween.resume(gameObject);
            AnimationMesh.GetComponent<Animation>().CrossFade("walk_", 0.3f);
            yield return new WaitForSeconds(3);
            // The idle reset three seconds later changes only the animation, not the running
            // tween.
            StartCoroutine(ResetAnimalAnimation());
        }
    }

    public virtual IEnumerator ResetAnimalAnimation()
    {
        if (AnimalObstical)
        {
            // Same one-frame rewind as the tree, then idle1_ plays.
            AnimationMesh.GetComponent<Animation>()["walk_"].time = 0;
            AnimationMesh.GetComponent<Animation>().CrossFade("walk_", 0.3f);
            yield return null;
            AnimationMesh.GetComponent<Animation>().Stop("walk_");
            AnimationMesh.GetComponent<Animation>().Play("idle1_");
        }
    }

   
    public void Main()
    {
    }
}
