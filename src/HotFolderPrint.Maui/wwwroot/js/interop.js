// JSInterop's module.

export function getBoundingClientRect(elementId) {
    const element = document.getElementById(elementId);
    if (!element) return null;
    const rect = element.getBoundingClientRect();
    return { x: rect.x, y: rect.y, width: rect.width, height: rect.height };
}

// Colours the track and thumb of the range inputs inside the elements of class className.
export function applySliderStyle(className, trackBackgroundImage, thumbColor) {
    const id = 'slider-style-' + className;
    const style = document.getElementById(id) ?? document.head.appendChild(Object.assign(document.createElement('style'), { id }));
    style.textContent =
        `.${className} input[type=range]::-webkit-slider-runnable-track { background-image: ${trackBackgroundImage}; }
         .${className} input[type=range]::-webkit-slider-thumb { background-color: ${thumbColor}; }`;
    return true;
}

// Keeps the input's value a whole number from min to max.
export function restrictToIntegerRange(id, min, max) {
    const input = document.getElementById(id);
    input?.addEventListener('input', () => {
        if (input.value === '') return;
        const value = Math.trunc(Number(input.value));
        input.value = isNaN(value) ? min : Math.min(max, Math.max(min, value));
    });
}
