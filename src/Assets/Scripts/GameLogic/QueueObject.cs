public class QueueObject {

    public delegate void actionInQueue();

    private actionInQueue method;
    private float timeToLive;
    private float currentLifeTime;

    public QueueObject(float timeToLive, actionInQueue method) {
        this.timeToLive = timeToLive;
        this.method = method;
    }

    //Returns false when this specific instance of QueueObject should be removed from the queue
    public bool update(float deltaTime) {
        currentLifeTime += deltaTime;
        if (currentLifeTime >= timeToLive) {
            method();
            return false;
        }
        return true;
    }

}
