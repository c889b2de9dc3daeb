/*
 * A minigun driven by the left mouse button through four states: 0 idle, 1 spinning up while the
 * start clip plays, 2 firing with the looping hold clip, 3 spinning down while the exit clip
 * plays. Each frame, CheckInput turns mouse events over a collider into the input calls. Update
 * then spins the barrel by state and, in state 2, aims and fires pooled bullets. The end of a clip
 * is what moves state 1 to 2 and state 3 to 0.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class Minigun : BaseWeapon
{
    private Transform rotating;
    private Transform bulletOutPoint;

    private GameObject minigunMesh;

    public AudioClip start, hold, exit;

    private AudioSource minigunSound;

    private float shootRate = 0.05f;
    private float lastShoot;

    private int state;
    private Vector2 touchPos;

    private GameObject[] bulletPool;
    private int nextBulletFromPool;
    private int bulletPoolAmount = 50;

    private float rotateRate;
    private float targetRotateRate = 20;

    /// <summary>
    /// Steps through the pool as a ring that starts at index 1, and reuses a bullet even if it is
    /// still active. With 50 bullets and 0.05 s between shots, each bullet comes back after about
    /// 2.5 s.
    /// </summary>
    private GameObject GetNextBullet()
    {
        nextBulletFromPool++;
        if (nextBulletFromPool >= bulletPoolAmount)
        {
            nextBulletFromPool = 0;
        }

        return bulletPool[nextBulletFromPool];
    }

    protected override void Start()
    {
        base.Start();

        minigunSound = transform.gameObject.GetComponent<AudioSource>();
        var minigunMeshTransform = transform.FindChild("MinigunMesh");
        rotating = minigunMeshTransform.FindChild("Rotating");
        minigunMesh = minigunMeshTransform.gameObject;

        minigunSound.clip = start;

        bulletOutPoint = transform.FindChild("MinigunMesh").FindChild("BulletOutPoint");

        // Bullets are instantiated without a parent, so they move in world space.
        var bulletTemplate = Resources.Load<GameObject>("Weapons/MinigunBullet");
        bulletPool = new GameObject[bulletPoolAmount];
        for (int i = 0; i < bulletPoolAmount; i++)
        {
            bulletPool[i] = Instantiate(bulletTemplate);
            bulletPool[i].SetActive(false);
        }
    }

    private void Shoot()
    {
        Vector3 position = Input.mousePosition;

        Ray ray = Camera.main.ScreenPointToRay(position);
        RaycastHit objHit;
        if (Physics.Raycast(ray, out objHit))
        {
            transform.LookAt(objHit.point);

            Vector3 eulerRotation = transform.eulerAngles;
            eulerRotation.x = 0;
            transform.eulerAngles = eulerRotation;
        }

        // The fire rate uses real time, so time scale does not affect it. The gun fires at most
        // one bullet per 0.05 s and at most one per frame.
        if (Time.realtimeSinceStartup - lastShoot >= shootRate)
        {
            lastShoot = Time.realtimeSinceStartup;
            // Aims at a point 8 units ahead, jittered by up to 0.4. The bullet's pitch is then
            // zeroed so it flies level, which leaves only sideways spread.
            Vector3 pos = Random.onUnitSphere * 0.4f;
            pos.y = bulletOutPoint.transform.position.y;
            pos += transform.position + transform.forward * 8f;

            var bullet = GetNextBullet();
            bullet.SetActive(true);
            bullet.transform.position = bulletOutPoint.transform.position;
            bullet.transform.LookAt(pos);

            Vector3 localEulerRotation = bullet.transform.localEulerAngles;
            localEulerRotation.x = 0;
            bullet.transform.localEulerAngles = localEulerRotation;
        }
    }

    // Update is called once per frame
    void Update()
    {
        CheckInput();

        float rotSpeed = Time.deltaTime * 200;
        Vector3 eulerAngle = Vector3.zero;

        switch (state)
        {
            case 1:
                // The spin rate is in degrees per frame. It rises by up to 200 per second toward
                // 20.
                rotateRate = Mathf.MoveTowardsAngle(rotateRate, targetRotateRate, rotSpeed);
                break;
            case 2:
                rotateRate = targetRotateRate;
                Shoot();
                break;
            case 3:
                // The spin decays while the exit clip plays. When the clip ends, the gun goes idle
                // and the barrel stops at once.
                if (!minigunSound.isPlaying)
                {
                    state = 0;
                    rotateRate = 0;
                }
                else
                {
                    rotateRate = Mathf.MoveTowardsAngle(rotateRate, 0, rotSpeed);
                }

                break;
            case 0:
                break;
        }

        eulerAngle.y = rotateRate;
        rotating.Rotate(eulerAngle, Space.Self);
    }

    void CheckInput()
    {
        // Press and hold are read only when the cursor ray hits a collider. A release over empty
        // space still lets go of the trigger.
        Vector3 position = Input.mousePosition;
        Ray ray = Camera.main.ScreenPointToRay(position);
        RaycastHit objHit;
        if (Physics.Raycast(ray, out objHit))
        {
            Vector3 hitPoint = objHit.point;

            // Conversion to the Vector2 parameters keeps x and y, so x and the fixed height 1 are
            // passed on.
            hitPoint.y = 1;

            if (minigunMesh.activeSelf)
            {
                if (Input.GetMouseButtonDown(0))
                {
                    OnInputDown(hitPoint);
                }
                else if (Input.GetMouseButtonUp(0))
                {
                    OnInputExit(hitPoint);
                }
                else if (Input.GetMouseButton(0))
                {
                    OnInputHold(hitPoint);
                }
            }
        }
        else if (minigunMesh.activeSelf && Input.GetMouseButtonUp(0))
        {
            // touchPos holds the last position seen during a hold.
            OnInputExit(touchPos);
        }

        if (Input.GetMouseButtonDown(1))
        {
            ToggleWeapon();
        }
    }

    public override void OnInputDown(Vector2 pos)
    {
        // A press during spin-down restarts the start clip from zero spin. Presses in states 1 and
        // 2 are ignored.
        if (state == 0 || state == 3)
        {
            state = 1;
            minigunSound.Stop();
            minigunSound.clip = start;
            minigunSound.loop = false;
            minigunSound.Play();
            rotateRate = 0;
        }
    }

    public override void OnInputHold(Vector2 pos)
    {
        touchPos = pos;
        if (state == 1 && !minigunSound.isPlaying)
        {
            state = 2;
            minigunSound.Stop();
            minigunSound.clip = hold;
            minigunSound.loop = true;
            minigunSound.Play();
        }
    }

    public override void OnInputExit(Vector2 pos)
    {
        // Exit is taken from any state, idle included, and replays the exit clip.
        state = 3;
        minigunSound.clip = exit;
        minigunSound.loop = false;
        minigunSound.Play();
    }

    private void ToggleWeapon()
    {
        // Hiding the gun switches the player to running, and lets go of the trigger since input is
        // no longer read. Showing it switches back.
        if (minigunMesh.activeSelf)
        {
            if (state == 1 || state == 2) OnInputExit(touchPos);
            minigunMesh.SetActive(false);
            transform.root.GetComponent<MovementScript>().Running(true);
        }
        else
        {
            minigunMesh.SetActive(true);
            transform.root.GetComponent<MovementScript>().Running(false);
        }
    }
}
