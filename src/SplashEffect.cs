using UnityEngine;
using System.Collections.Generic;
public class SplashEffect : MonoBehaviour {
    public GameObject particleObject; //reference particle prefab
    public Sprite effectSprite1, effectSprite2; //reference effect sprites
    public Vector2 velocity; //velcotiy vector
    public Vector2 acceleration; //acceleration vector
    public Vector2 size; //size of particle cloud
    public Vector2 positionAdder; //position adder to particle spawn center

    public float angularSpeed; //spin speed
    public float timeToLive; //lifespan of a particle
    public int maxParticles; //maxParticle that the effect can spawn, in case of explosion its all the particle cloud
    private float lifeTime; 
    public float generationTime; //generation rate

    public bool smokeEffect; //boolean for smokeeffect
    public bool alphaEffect; //boolean for alphaeffect
    public bool liveOnce; //boolean for liveonce attribute

    private bool isLiveOnce;

    public bool isExplosion; //boolean for explosion behaviour
    public float explosionMagnitude; //explosion magnitude vector value

    private bool stop; //boolean for destroying the particle
    private int particleDestroyedCount; // counter of the particle destroyed to the max
    private int particleCreatedCount;// counter of the particle created to max
    public int colorOfSmoke; //colorpalettebytype

    private Transform parentTransform; //reference to full parent wrapper
    private Transform currentTransform; //reference to full parent wrapper transform

    private bool hasParent; //attribute for managing that the smokeeffect's parent is not supposed to be changed once it is activated
    public bool hasSortingLayer; //boolean for determining if the effect is on a layer or not

    private SortingLayer sortingLayer; //Reference to sortinglayer component
    public int sortingOrder; //managing ordering inside the layer

    public bool multiDirectionalX = true; // managing if the velocity is multidirectional along the x
    public bool multiDirectionalY = true; // managing if the velocity is multidirectional along the y
    public static List<SplashEffect> splashEffectList = new List<SplashEffect>(); // a static list controlling all the splashefeect
    private List<Particle> particleList = new List<Particle>(); // respective particle controller
    public bool isSprite = true; //sprite or animator behaviour on the effect used during setup

    private int xScale = 1; //a scaling variable to initiate the effect when the parent creating the effect is not unit scaled;

    public string LAYER_NAME = "Default"; //layer name of the effect, used if present

    void Awake()
    { // initialize in awake for saving some cost
        currentTransform = transform; 
        xScale = (int)currentTransform.localScale.x;
    
        lifeTime = 0;
        isLiveOnce = liveOnce;
        for (int i = 0; i < maxParticles; i++)
        {
            GameObject particleClone = Instantiate(particleObject); // initialize respective particles
            particleClone.SetActive(false);
            Transform particleCloneTransform = particleClone.GetComponent<Transform>(); //initialize particle transform

            rePosition(particleCloneTransform, currentTransform); // reposition the respective particle to the center

            Particle particle = new Particle(this, particleCloneTransform, currentTransform); // create a particle control object
            particleList.Add(particle); // add particle control object
            particleCloneTransform.position = particle.getInitialPosition(); //initialize particle's position
            if (isSprite)
            { // if its a sprite instance
                Sprite selectedSprite = null;
                if (Random.Range(1, 10) > 5)
                {
                    selectedSprite = effectSprite1;
                }
                else
                {
                    selectedSprite = effectSprite2;
                }
                if (hasSortingLayer)
                { // if a layer is present
                    particleCloneTransform.GetComponent<SpriteRenderer>().sortingLayerName = LAYER_NAME; //setup the layer name and ordering
                    particleCloneTransform.GetComponent<SpriteRenderer>().sortingOrder = sortingOrder;
                }
                // set sprite
                particleCloneTransform.GetComponent<SpriteRenderer>().sprite = selectedSprite;
            }
            else
            { // if its a animator instance
                particle.setAnimator(particleClone.GetComponent<Animator>()); // take a reference to the animator component
            }
        }
    }
    public void switchDirectionX()
    {// used in ennemy setup to switch direction along the x axis
        acceleration = switchX(acceleration);
        velocity = switchX(velocity);
    }
    private Vector2 switchX(Vector2 vector)
    {
        return new Vector2(vector.x * -1, vector.y);
    }

	void OnEnable () {
        enable();
    }
    public void enable()
    {//saving an activation lastly called in pooling
        lifeTime = 0;
        stop = false;
        currentTransform = GetComponent<Transform>();
        particleDestroyedCount = 0;
        particleCreatedCount = 0;
        foreach (Particle particle in particleList)
        {
            particle.reinitiate();
        }
        splashEffectList.Add(this);
    }
    void OnDisable()
    { // reinitialize the attributes and put self into object pool
        isLiveOnce = liveOnce;
        hasParent = false;
        parentTransform = null;
        foreach (Particle particle in particleList)
        {
            particle.deActivate();
        }
        stop = false;
        splashEffectList.Remove(this);
    }
    public void update(float deltaTime)
    {// update the effect
        isFinished();
        if (hasParent)
        {
            currentTransform.position = parentTransform.position;
        }
        updateParticle(deltaTime);
    }
    void rePosition(Transform childTransform, Transform parentTransform)
    {// swaping parent 
        childTransform.SetParent(parentTransform);
        childTransform.position = parentTransform.position;
        childTransform.localScale = new Vector3(1, 1, 1);

        childTransform.SetParent(parentTransform);
    }
    public void setParent(Transform parentTransform)
    {// switching main wrapper parent and activating hasparent flag
        this.parentTransform = parentTransform;
        hasParent = true;
    }
    private void updateParticle(float deltaTime)
    {// managing lifetimegeneration of partielces

        lifeTime += deltaTime; // updating timer

        if (!isExplosion)
        { // no explosion behaviour
            
            if (lifeTime >= generationTime)
            {
                addNewParticle();
                lifeTime = 0;
            }
        }
        else if (particleCreatedCount < maxParticles)
        { // generate full particle cloud on explosion
            for (int i = 0; i < maxParticles; i++)
            {
                addNewParticle();
            }
        }
        for (int i = 0; i < particleList.Count; i++)
        { // update position of the particles alive
            particleList[i].updatePosition(deltaTime);
        }
    }
    private void addNewParticle()
    { // add new particle to screen
        if (stop)
        {
            return;
        }
        makeParticle();
        particleCreatedCount++;
    }
    public void addParticle() 
    { // adding a particle to the screen
        particleDestroyedCount++;
        particleCreatedCount--;
        if (isLiveOnce && particleDestroyedCount >= maxParticles) {
            stop = true;
        }
    }
    private void makeParticle()
    { // finding a particle that is in object pool and initiating it
        for (int i = 0; i < particleList.Count; i++)
        {
            Particle particle = particleList[i];
            if (particle.activate())
            {
                return;
            }
        }
    }
    public void setLiveOnce()
    {// making the effect doable for only once
        if (particleObject == null)
        { // destroy it if it has no particle object , effect error
            ObjectPooler.Destroy(gameObject);
            return;
        }
        maxParticles = particleCreatedCount;
        particleDestroyedCount = 0;
        isLiveOnce = true;
    }
    public bool getLiveOnce()
    {
        return isLiveOnce;
    }
    public bool isActive()
    {//ffor debug only
        if (stop == false && isLiveOnce == false)
        {
            return true;
        }
        return false;
    }
    public void isFinished() 
    {
        if (stop)
        { // its finished
            if (isLiveOnce)
            {// if it was liveonce kill it for good
                ObjectPooler.Destroy(gameObject);
            }
            return;
        }
    }
  
}
