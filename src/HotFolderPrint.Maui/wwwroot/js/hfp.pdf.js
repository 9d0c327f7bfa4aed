// PdfViewer's module: renders every page of the PDF given as a data URL into the element elementId with PDF.js
// (npm pdfjs-dist, served by the host under lib/pdfjs-dist), then calls back DocumentLoaded and, on scrolling,
// SetPdfViewerMetaData with the page in view and the page count.
import * as pdfjsLib from '../lib/pdfjs-dist/build/pdf.min.mjs';

pdfjsLib.GlobalWorkerOptions.workerSrc = new URL('../lib/pdfjs-dist/build/pdf.worker.min.mjs', import.meta.url).href;

export async function initialize(objRef, elementId, scale, rotation, dataUrl) {
    const container = document.getElementById(elementId);
    const data = Uint8Array.from(atob(dataUrl.substring(dataUrl.indexOf(',') + 1)), c => c.charCodeAt(0));
    const pdf = await pdfjsLib.getDocument({ data }).promise;
    const canvases = [];

    for (let number = 1; number <= pdf.numPages; number++) {
        const page = await pdf.getPage(number);
        const viewport = page.getViewport({ scale, rotation });
        const canvas = document.createElement('canvas');
        canvas.width = viewport.width;
        canvas.height = viewport.height;
        canvas.className = 'block mx-auto my-2 shadow-2';
        canvas.style.maxWidth = '100%';
        container.appendChild(canvas);
        canvases.push(canvas);
        await page.render({ canvas, viewport }).promise;
    }

    const model = () => ({
        pageNumber: Math.max(1, canvases.filter(c => c.getBoundingClientRect().top <= container.getBoundingClientRect().top + 1).length),
        pagesCount: pdf.numPages
    });
    container.addEventListener('scroll', () => objRef.invokeMethodAsync('SetPdfViewerMetaData', model()));
    await objRef.invokeMethodAsync('DocumentLoaded', model());
}
