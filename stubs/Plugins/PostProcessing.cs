// Stand-in for Unity's PostProcessing stack profile (UnityEngine.PostProcessing); effects are only switched, not rendered.
using System;

namespace UnityEngine.PostProcessing
{
	[Serializable]
	public class PostProcessingModel
	{
		public bool enabled;
	}

	[Serializable]
	public class AmbientOcclusionModel : PostProcessingModel
	{
	}

	[Serializable]
	public class AntialiasingModel : PostProcessingModel
	{
	}

	[Serializable]
	public class ChromaticAberrationModel : PostProcessingModel
	{
		/// <summary>
		/// These Settings structs are empty in this stub, while Unity's carry the effect's values,
		/// such as intensity.
		/// </summary>
		[Serializable]
		public struct Settings
		{
		}

		public Settings settings;
	}

	[Serializable]
	public class VignetteModel : PostProcessingModel
	{
		[Serializable]
		public struct Settings
		{
		}

		public Settings settings;
	}

	[Serializable]
	public class ColorGradingModel : PostProcessingModel
	{
		[Serializable]
		public struct Settings
		{
		}

		public Settings settings;
	}

	public class PostProcessingProfile : ScriptableObject
	{
		public AmbientOcclusionModel ambientOcclusion = new AmbientOcclusionModel();
		public AntialiasingModel antialiasing = new AntialiasingModel();
		public ChromaticAberrationModel chromaticAberration = new ChromaticAberrationModel();
		public VignetteModel vignette = new VignetteModel();
		public ColorGradingModel colorGrading = new ColorGradingModel();
	}
}
