/*
 * Declares a color-choosing contract whose chosen value is a packed uint.
 */
namespace AppFXConfigurator
{
    public interface ISetColorPresenter {
        uint Color { get; }

        bool GetColor();
        bool GetColor(uint color);
    }
}
