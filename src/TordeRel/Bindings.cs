using System.Collections;
using System.Collections.Generic;

namespace TordeRel
{
	public interface IBinding : IDependencyObject
	{
		/// <summary>
		/// True while the binding tells its dependants of a change of its data.
		/// </summary>
		bool IsChanging { get; }

		bool IsBound { get; }
	}

	public delegate void OnBindingDataChanged<T>(T data);

	/// <summary>
	/// Hands data to the behaviours beneath it; null data means nothing is bound.
	/// </summary>
	public interface IBinding<T> : IBinding
	{
		T Data { get; }

		event OnBindingDataChanged<T> DataChanged;
	}

	/// <summary>
	/// Keeps its data and renews it when it is marked changed: dependants hear OnBeforeBindingChanged
	/// while the old data can still be read, then OnServiceChanged with the new data. A change of
	/// the data itself counts as a change of the binding.
	/// </summary>
	public abstract class BindingBase<T> : InitializationBehaviour, IBinding<T>
	{
		T data;

		public T Data
		{
			get { return data; }
			private set
			{
				var old = data as IDependencyObject;
				if (old != null) old.Changed -= OnDataChanged;
				data = value;
				var current = data as IDependencyObject;
				if (current != null) current.Changed += OnDataChanged;
			}
		}

		void OnDataChanged(IDependencyObject changedData)
		{
			SetChanged();
		}

		protected override void OnDestroyEx()
		{
			Data = default(T);
			base.OnDestroyEx();
		}

		public bool IsBound { get { return Data != null; } }

		public bool IsChanging { get; private set; }

		public event OnBindingDataChanged<T> DataChanged;

		internal abstract T ReadData();

		internal override void OnInitialized()
		{
			Data = ReadData();
		}

		internal override void BeforeSetChanged()
		{
			if (!InitializationFinished) return;
			IsChanging = true;
			RaiseBeforeBindingChange();
			var old = Data;
			Data = ReadData();
			IsChanging = false;
			if (DataChanged != null && !EqualityComparer<T>.Default.Equals(old, Data)) DataChanged(Data);
		}
	}

	/// <summary>
	/// Data that a subclass reads from its services; it calls SetChanged when they change.
	/// </summary>
	public abstract class Binding<T> : BindingBase<T>
	{
		protected abstract T GetData();

		internal override T ReadData() { return GetData(); }
	}

	/// <summary>
	/// Data set from outside, as the root for the bindings beneath it.
	/// </summary>
	public class RootBinding<T> : BindingBase<T>
	{
		T rootData;

		internal override T ReadData() { return rootData; }

		/// <summary>
		/// Sets the data and tells the dependants at once, also before initialization.
		/// </summary>
		public void SetImmediate(T newData)
		{
			rootData = newData;
			if (!InitializationFinished) OnInitialized();
			SetChanged();
		}

		/// <summary>
		/// Sets the data; setting the same data again does nothing.
		/// </summary>
		public void Set(T newData)
		{
			if (!EqualityComparer<T>.Default.Equals(rootData, newData)) SetImmediate(newData);
		}
	}

	/// <summary>
	/// Data made from the data of the binding of TSource above it.
	/// </summary>
	public abstract class BindingToBinding<TSource, TTarget> : BindingBase<TTarget>
	{
		IBinding<TSource> source;

		protected abstract TTarget GetData(TSource source);

		internal override TTarget ReadData()
		{
			return source == null || source.Data == null ? default(TTarget) : GetData(source.Data);
		}

		protected override IEnumerable AwakeEx()
		{
			yield return WaitAll(base.AwakeEx(), GetService(ref source));
		}

		protected override void OnServiceChanged()
		{
			base.OnServiceChanged();
			if (HasChanged(source)) SetChanged();
		}
	}

	/// <summary>
	/// Data read from a service, renewed whenever the service changes.
	/// </summary>
	public abstract class ServiceToBinding<TService, TData> : BindingBase<TData> where TService : class
	{
		TService service;

		protected abstract TData GetData(TService source);

		internal override TData ReadData()
		{
			return service == null ? default(TData) : GetData(service);
		}

		protected override IEnumerable AwakeEx()
		{
			yield return WaitAll(base.AwakeEx(), GetService(ref service));
		}

		protected override void OnServiceChanged()
		{
			base.OnServiceChanged();
			if (HasChanged(service as IDependencyObject)) SetChanged();
		}
	}
}
