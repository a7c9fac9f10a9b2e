// Stand-in for namespaces that the sources import and use nothing from: Standard Assets' ImageEffects, Cameras and ThirdPerson, DOTween, Cinemachine, ExtraData, Midenor.
namespace UnityStandardAssets.ImageEffects { }
namespace UnityStandardAssets.Cameras { }
namespace UnityStandardAssets.Characters.ThirdPerson { }
namespace DG.Tweening { }
namespace Cinemachine { }
namespace ExtraData { }
namespace Midenor { }
