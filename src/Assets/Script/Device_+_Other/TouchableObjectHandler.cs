public interface TouchableObjectHandler
{
    void OnTouchDown(int finger, float x, float y);
    void OnTouchDrag(int finger, float x, float y);
    void OnTouchUp(int finger);
}
