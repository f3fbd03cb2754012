using Zenject;
using Template.Helpers;

namespace Template.Client
{
  /// <summary>
  /// The start: binds what the [Inject] methods ask for, with the values the scene sets here, and
  /// creates the StateManager.
  /// </summary>
  public class GameInstaller : MonoInstaller
  {
    public UnitGameManager.Settings unitGameManagerSettings = new UnitGameManager.Settings();
    public TimerSettings timerSettings = new TimerSettings();
    public ClientManager clientManager = new ClientManager();
    public Localization localization = new Localization();
    public AudioManager audioManager;

    public override void InstallBindings() {
      Container.Bind<MenuManager>().AsSingle();
      Container.Bind<UITabNavigator>().AsSingle();
      Container.BindInstance(clientManager);
      Container.BindInstance(localization);
      Container.BindInstance(audioManager);
      Container.BindInstance(unitGameManagerSettings);
      Container.BindInstance(timerSettings);
      Container.BindFactory<UnitGameItem, UnitGameItem.Factory>().FromComponentInNewPrefab(unitGameManagerSettings.unitGameItemPrefab);
      Container.Bind<StateManager>().AsSingle().NonLazy();
    }
  }
}
